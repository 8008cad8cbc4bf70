/*
 * Defines two WCF data contracts that use an empty XML namespace. One describes an installed app
 * by its Guid, type, default flag and settings XML. The other pairs a type with its template XML.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract(Namespace = "")]
    public class AppInformation : IExtensibleDataObject
    {
        [DataMember]
        public string Guid { get; set; }

        [DataMember]
        // ReSharper disable once InconsistentNaming
        public string Type { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }

        [DataMember]
        public string SettingsXml { get; set; }

        /// <summary>
        /// Keeps members from a newer sender that this contract doesn't know, so they survive a
        /// round trip. XmlIgnore keeps it out of XmlSerializer output.
        /// </summary>
        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Namespace = "")]
    public class AppTemplate : IExtensibleDataObject
    {
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string TemplateXml { get; set; }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
