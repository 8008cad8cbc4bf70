using System.Runtime.Serialization;

namespace VisuNetServiceContracts
{
    /// <summary>
    /// Values go by name; new members need both peers to know them.
    /// </summary>
    [DataContract]
    public enum ProfileStateEnum
    {
        [EnumMember]
        Idle,
        [EnumMember]
        Disconnected,
        [EnumMember]
        Connecting,
        [EnumMember]
        Connected,
        [EnumMember]
        ConnectionFailed,
        [EnumMember]
        ServerNotReachable,

        /// <summary>
        /// The name the start rule uses for Idle; not a contract member, so it goes on the wire as Idle.
        /// </summary>
        NotConnected = Idle,

        /// <summary>
        /// Shown while the device has reported no profile states; not a contract member.
        /// </summary>
        NotLoaded = 6
    }
}
