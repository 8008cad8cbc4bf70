/*
 * Holds the processes and window titles for a dialog filter, each as a single string. This
 * contract does not define the format inside those strings.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract(Namespace = "")]
    // ReSharper disable once InconsistentNaming
    public class DialogFilterInformation : IExtensibleDataObject
    {
        [DataMember]
        public string Processes { get; set; }

        [DataMember]
        public string WindowTitles { get; set; }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
