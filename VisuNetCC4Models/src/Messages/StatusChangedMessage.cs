namespace VisuNetCC4.Models.Messages
{
    /// <summary>
    /// Sent by a device when its connection status changes.
    /// </summary>
    public class StatusChangedMessage
    {
        public ConnectionStatus Status { get; set; }

        public XmlRMDevice RmDevice { get; set; }
    }
}
