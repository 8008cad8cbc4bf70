/*
 * Cleanup states kept in a fixed data contract namespace shared with the peer. Enum members go on
 * the wire by name, so renaming or removing one breaks deserialization on the other side.
 */
using System.Runtime.Serialization;

namespace VisuNetServiceContracts.DataTypes
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VisuNetCC4.Shared.DataTypes")]
    public enum CleanupStatusOnlineDataEnum
    {
        [EnumMember]
        Init,

        [EnumMember]
        Starting,

        [EnumMember]
        Running,

        [EnumMember]
        Stopping,

        [EnumMember]
        Stopped,

        [EnumMember]
        Error,

        [EnumMember]
        Canceling,

        [EnumMember]
        Canceled,

        [EnumMember]
        Done,

        [EnumMember]
        NotRequested,

        [EnumMember]
        Unknown,
    }
}
