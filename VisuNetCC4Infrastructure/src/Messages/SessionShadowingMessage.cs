namespace VisuNetCC4.Infrastructure.Messages
{
    /// <summary>
    /// Sent with the device's host name as token.
    /// </summary>
    public class SessionShadowingMessage
    {
        public enum SessionShadowingMessageType
        {
            SessionShadowingStart,
            SessionConnected,
            SessionDisconnected
        }

        public SessionShadowingMessageType MessageType { get; set; }
    }
}
