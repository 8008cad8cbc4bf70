using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;

namespace VisuNetCC4.Views.RMDevices
{
    /// <summary>
    /// The devices part of the main window's navigation.
    /// </summary>
    [POCOViewModel]
    public class RmDevicesViewModel : NavigationViewModelBase
    {
        public static RmDevicesViewModel Create()
        {
            return ViewModelSource.Create(() => new RmDevicesViewModel());
        }

        protected RmDevicesViewModel()
        {
        }
    }
}
