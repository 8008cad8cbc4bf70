namespace VisuNetCC4.Models.Messages
{
    /// <summary>
    /// Sent when a device is to be opened in the navigation.
    /// </summary>
    public class RmNavigationRequestedMessage
    {
        public XmlRMDevice RmDevice { get; set; }
    }
}
