/*
 * Touch controller kinds in the shared namespace. Obsolete only warns at compile time, so the enum
 * still serializes.
 */
using System.Runtime.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VisuNetCC4.Shared.DataTypes")]
    [System.Obsolete("Don't use this anymore")]
    public enum TouchTypeEnum
    {
        [EnumMember]
        ELO,
        [EnumMember]
        TSHARC,
        [EnumMember]
        None
    }
}
