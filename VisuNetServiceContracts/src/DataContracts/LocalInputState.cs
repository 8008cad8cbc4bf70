/*
 * Struct that reports whether mouse, keyboard and touch input are enabled locally. Because it is a
 * value type, its default has all three set to false.
 */
using System.Runtime.Serialization;

namespace VisuNetServiceContracts.DataContracts
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VisuNetCC4.Shared.DataTypes")]
    public struct LocalInputState
    {
        [DataMember]
        public bool MouseEnabled { get; set; }


        [DataMember]
        public bool KeyboardEnabled { get; set; }


        [DataMember]
        public bool TouchEnabled { get; set; }
    }
}
