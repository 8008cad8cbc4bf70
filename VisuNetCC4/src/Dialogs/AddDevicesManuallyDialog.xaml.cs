/*
 * Pairs a WPF dialog control with a DevExpress POCO view model that exposes a bindable list of
 * device communication items. At run time the list starts empty. In the designer it is pre-filled
 * with five sample host names.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using System.ComponentModel;
using System.Windows.Controls;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.Dialogs
{
    public partial class AddDevicesManuallyDialog : UserControl
    {
        public AddDevicesManuallyDialog()
        {
            InitializeComponent();
        }
    }

    [POCOViewModel()]
    public class AddDevicesManuallyViewModel : ViewModelBase
    {
        /// <summary>
        /// Instances must come from this factory, since the constructor is protected;
        /// ViewModelSource.Create builds the POCO subclass.
        /// </summary>
        public static AddDevicesManuallyViewModel Create()
        {
            return ViewModelSource.Create<AddDevicesManuallyViewModel>();
        }

        /// <summary>
        /// The list is created once and never replaced, so bindings to DevicesList always see the
        /// same instance and get BindingList change notifications.
        /// </summary>
        readonly BindingList<RMDeviceCommunicationItem> _devicesList = new BindingList<RMDeviceCommunicationItem>();

        protected AddDevicesManuallyViewModel()
        {
            // Sample rows let the designer preview the dialog with content.
            if (ViewModelBase.IsInDesignMode)
            {
                this._devicesList.Add(new RMDeviceCommunicationItem() { HostName = "Test1" });
                this._devicesList.Add(new RMDeviceCommunicationItem() { HostName = "Test2" });
                this._devicesList.Add(new RMDeviceCommunicationItem() { HostName = "Test3" });
                this._devicesList.Add(new RMDeviceCommunicationItem() { HostName = "Test4" });
                this._devicesList.Add(new RMDeviceCommunicationItem() { HostName = "Test5" });
            }
        }

        public BindingList<RMDeviceCommunicationItem> DevicesList
        {
            get
            {
                return this._devicesList;
            }
        }
    }

}
