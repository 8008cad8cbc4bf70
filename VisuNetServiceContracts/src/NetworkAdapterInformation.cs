/*
 * Configuration of one network adapter sent over WCF. It holds identity, MAC, IP, subnet mask,
 * gateway and the configured and DHCP-provided DNS values as strings, plus whether DHCP and
 * automatic DNS are on.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract]
    // ReSharper disable once InconsistentNaming
    public class NetworkAdapterInformation : IExtensibleDataObject
    {
        [DataMember]
        public string NetworkInterfaceId { get; set; }

        [DataMember]
        public string NetworkAdapterName { get; set; }

        [DataMember]
        public string NetworkAdapterDescription { get; set; }

        /// <summary>
        /// All addresses are plain strings, so this contract checks no format. An empty or
        /// malformed value passes through unchanged.
        /// </summary>
        [DataMember]
        public string MacAddress { get; set; }

        [DataMember]
        public string IpAddress { get; set; }

        [DataMember]
        public string SubnetMask { get; set; }

        [DataMember]
        public string DefaultGateway { get; set; }

        [DataMember]
        public string DnsServer { get; set; }

        [DataMember]
        public string DhcpDnsServer { get; set; }

        /// <summary>
        /// Plain booleans, so a message that omits them yields false.
        /// </summary>
        [DataMember]
        public bool Dhcp { get; set; }

        [DataMember]
        public bool AutomaticDNS { get; set; }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
