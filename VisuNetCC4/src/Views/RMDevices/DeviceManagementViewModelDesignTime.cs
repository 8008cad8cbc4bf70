/*
 * Holds a fixed list of five RMDeviceManagementItem entries, each wrapping an XmlRMDevice with a
 * sample host name, name and port, exposed through a settable BindingList so bound lists and grids
 * have rows to show.
 */
using System.ComponentModel;
using VisuNetCC4.Models;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.Views.RMDevices
{
    public class DeviceManagementViewModelDesignTime
    {
        public DeviceManagementViewModelDesignTime()
        {
            // Entries run from Test5 down to Test1 with ports 1234 to 1238, so any other order
            // comes from a sort in the binding.
            this.RMDevices = new BindingList<RMDeviceManagementItem>()
            {
                new RMDeviceManagementItem(new XmlRMDevice() { HostName = "Test5", Name="Name5", Port=1234 }),
                new RMDeviceManagementItem(new XmlRMDevice() { HostName = "Test4", Name="Name4", Port=1235 }),
                new RMDeviceManagementItem(new XmlRMDevice() { HostName = "Test3", Name="Name3", Port=1236 }),
                new RMDeviceManagementItem(new XmlRMDevice() { HostName = "Test2", Name="Name2", Port=1237 }),
                new RMDeviceManagementItem(new XmlRMDevice() { HostName = "Test1", Name="Name1", Port=1238 })
            };
        }

        public BindingList<RMDeviceManagementItem> RMDevices { get; set; }
    }
}
