/*
 * Describes an available profile type over WCF: its name, type, required license number, settings
 * XML and an optional assembly version.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract]
    public class ProfileTypeInformation : IExtensibleDataObject
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        // ReSharper disable once InconsistentNaming
        public string Type { get; set; }

        [DataMember]
        public uint RequiredLicense { get; set; }

        [DataMember]
        public string SettingsXml { get; set; }

        /// <summary>
        /// May be absent from a message, leaving it null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string AssemblyVersion { get; set; }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
