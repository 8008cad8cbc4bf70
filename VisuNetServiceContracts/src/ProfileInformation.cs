/*
 * Describes a configured profile over WCF: name, Guid, type, an optional assembly version and
 * settings XML.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract]
    public class ProfileInformation : IExtensibleDataObject
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Guid { get; set; }

        [DataMember]
        // ReSharper disable once InconsistentNaming
        public string Type { get; set; }
        
        /// <summary>
        /// IsRequired false lets a message omit it, and it then stays null.
        /// </summary>
        [DataMember(IsRequired =false)]
        public string AssemblyVersion { get; set; }

        [DataMember]
        public string SettingsXml { get; set; }
        
        /// <summary>
        /// Returns Name, which is null when no name is set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
