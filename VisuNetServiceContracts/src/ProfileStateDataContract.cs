/*
 * Pairs a profile's Guid with its current ProfileStateEnum value. DeviceOnlineData carries an
 * array of these.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using VisuNetServiceContracts.DataTypes;

namespace VisuNetServiceContracts
{
    [DataContract]
    public class ProfileStateDataContract : IExtensibleDataObject
    {
        [DataMember]
        public string Guid { get; set; }

        [DataMember]
        public ProfileStateEnum ProfileState { get; set; }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
