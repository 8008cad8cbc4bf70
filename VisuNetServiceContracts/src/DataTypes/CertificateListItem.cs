/*
 * Data contract describing one certificate by store name, store location, thumbprint and friendly
 * name. Store name and location travel as plain ints, so both sides must agree on their numbering.
 */
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace VisuNetServiceContracts.DataTypes
{
    [DataContract()]
    public class CertificateListItem : IExtensibleDataObject
    {
        [DataMember()]
        public int StoreName { get; set; }
        [DataMember()]
        public int StoreLocation { get; set; }
        [DataMember()]
        public string Thumbprint { get; set; }
        [DataMember()]
        public string FriendlyName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }
}
