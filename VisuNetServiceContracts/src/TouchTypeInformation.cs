/*
 * Data contract pairing a touch type's Name with a ViewName. Its extension data keeps unknown
 * members through a round trip.
 */
using System.Runtime.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract()]
    public class TouchTypeInformation : IExtensibleDataObject
    {
        [DataMember()]
        public string Name { get; set; }

        [DataMember()]
        public string ViewName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }
}
