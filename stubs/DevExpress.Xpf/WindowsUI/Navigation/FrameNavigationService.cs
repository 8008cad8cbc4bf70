// Stand-in for DevExpress WPF types, written from this program's callers: the navigation service
// that shows views in a NavigationFrame.
using System;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;

namespace DevExpress.Xpf.WindowsUI.Navigation
{
    /// <summary>
    /// Puts the view found by ViewLocator, with the view model as its DataContext, in the Frame.
    /// The view model being left is asked first (NavigatingFrom; Cancel stops the navigation) and
    /// told afterwards (NavigatedFrom), then the new one is told (NavigatedTo). There is no journal.
    /// </summary>
    public class FrameNavigationService : ServiceBase, INavigationService
    {
        public static readonly DependencyProperty FrameProperty =
            DependencyProperty.Register(nameof(Frame), typeof(NavigationFrame), typeof(FrameNavigationService));

        private object currentViewModel;

        public NavigationFrame Frame
        {
            get => (NavigationFrame)this.GetValue(FrameProperty);
            set => this.SetValue(FrameProperty, value);
        }

        public void Navigate(string viewType, object viewModel, object param, object parentViewModel, bool saveToJournal)
        {
            var frame = this.Frame ?? throw new InvalidOperationException("The FrameNavigationService has no Frame.");
            var oldViewModel = this.currentViewModel as INavigationAware;
            var navigating = new NavigatingEventArgs();
            oldViewModel?.NavigatingFrom(navigating);
            if (navigating.Cancel)
            {
                return;
            }

            frame.Content = ViewHelper.CreateView(viewType, viewModel, param, parentViewModel, out this.currentViewModel);
            oldViewModel?.NavigatedFrom(new NavigationEventArgs());
            (this.currentViewModel as INavigationAware)?.NavigatedTo(new NavigationEventArgs());
        }
    }
}
