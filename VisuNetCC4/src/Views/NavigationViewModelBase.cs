using DevExpress.Mvvm;

namespace VisuNetCC4.Views
{
    /// <summary>
    /// Base of the view models that the main window navigates to or hosts as child views.
    /// </summary>
    public abstract class NavigationViewModelBase : ViewModelBase
    {
    }
}
