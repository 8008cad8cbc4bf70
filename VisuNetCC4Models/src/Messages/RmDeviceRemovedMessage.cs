namespace VisuNetCC4.Models.Messages
{
    /// <summary>
    /// Sent when a device has been removed from the project.
    /// </summary>
    public class RmDeviceRemovedMessage
    {
    }
}
