/*
 * Carries one display's index and name over WCF. The explicit namespace fixes the wire name,
 * although the CLR namespace here differs.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts.DataContracts
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VisuNetCC4.Shared.DataTypes")]
    public class Display : IExtensibleDataObject
    {
        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
