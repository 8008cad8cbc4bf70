/*
 * Data contract for a stored file's name, size and date. Namespace = "" puts it in the empty XML
 * namespace, so peers must declare the same namespace to match.
 */
using System;
using System.Runtime.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract(Namespace = "")]
    public class StorageFileInfo : IExtensibleDataObject
    {
        [DataMember()]
        public string Name { get; set; }

        [DataMember()]
        public long Size { get; set; }

        [DataMember()]
        public DateTime Date { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }
}
