/*
 * Operating system details sent over WCF: product name, release id, current build number and UBR.
 * All are strings, so values pass through without parsing.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract]
    public class OsInformation : IExtensibleDataObject
    {
        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        public string ReleaseId { get; set; }

        [DataMember]
        public string CurrentBuildNumber { get; set; }

        [DataMember]
        public string UBR { get; set; }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
