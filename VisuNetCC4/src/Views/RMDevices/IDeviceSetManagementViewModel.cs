/*
 * Contract for a device-management view with a table or tile view mode, collection views of
 * devices and groups, and the selected devices. It also exposes commands to delete devices and to
 * enter a password for one device.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;

namespace VisuNetCC4.Views.RMDevices
{
    using DataTypes;

    public interface IDeviceSetManagementViewModel
    {
        VisuNetCC4.Views.RMDevices.DataTypes.RmDevicesViewMode ViewMode { get; set; }

        ICollectionView RMDevices { get; }

        ObservableCollection<RMDeviceManagementItem> SelectedDevices { get; }

        ICollectionView Groups { get; }

        ICommand DeleteDevices { get; }
        ICommand<RMDeviceManagementItem> EnterPassword { get; }
    }
}
