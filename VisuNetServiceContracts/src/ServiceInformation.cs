/*
 * Pairs a service interface name with a path over WCF. Both are plain strings with no validation
 * here.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract]
    public class ServiceInformation : IExtensibleDataObject
    {
        [DataMember]
        public string Interface { get; set; }

        [DataMember]
        public string Path { get; set; }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
