/*
 * Live state of one network adapter sent over WCF: its id, name, current IP and the framework's
 * OperationalStatus enum.
 */
using System.Net.NetworkInformation;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract]
    // ReSharper disable once InconsistentNaming
    public class NetworkAdapterOnlineData : IExtensibleDataObject
    {
        [DataMember]
        public string NetworkInterfaceId { get; set; }

        [DataMember]
        public string NetworkAdapterName { get; set; }

        [DataMember]
        public string CurrentIpAddress { get; set; }

        /// <summary>
        /// The framework enum is written by member name, so both sides need the same enum
        /// definition.
        /// </summary>
        [DataMember]
        public OperationalStatus OperationalStatus { get; set; }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
