using System;
using VisuNetCC4.Models;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    /// <summary>
    /// A device in a wizard's device list, with whether its service can clean up its disk.
    /// </summary>
    [Serializable]
    public class RMDeviceDiskManagementItem : RMDeviceManagementItem
    {
        public RMDeviceDiskManagementItem(XmlRMDevice referencedDevice)
            : base(referencedDevice)
        {
        }

        public bool CleanupSupported => ReferencedDevice.OnlineData.Capabilities.SupportsCleanup();
    }
}
