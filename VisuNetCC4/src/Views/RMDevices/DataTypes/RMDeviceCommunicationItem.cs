namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    /// <summary>
    /// A device to add: a host name entered in the add-devices dialog, or a host and port found on
    /// the network.
    /// </summary>
    public class RMDeviceCommunicationItem
    {
        public string HostName { get; set; }

        public int Port { get; set; } = 8023;
    }
}
