namespace VisuNetCC4.Infrastructure.DataTypes
{
    /// <summary>
    /// The state of a session shadowing (VNC) connection.
    /// </summary>
    public enum VncConnectionState
    {
        Disconnected,
        Connecting,
        Connected
    }
}
