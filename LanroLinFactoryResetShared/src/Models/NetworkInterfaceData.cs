/*
 * Holds the settings of one network adapter: identifiers and MAC address, IP address, mask,
 * gateway and DNS servers, and whether DHCP is used; every value is a string except the DHCP flag.
 */
namespace LanroLin.FactoryReset.Shared.Models
{
    public class NetworkInterfaceData
    {
        public string NetworkInterfaceId { get; set; }

        public string MacAddress { get; set; }

        public string NetworkAdapterName { get; set; }

        public string NetworkAdapterDescription { get; set; }

        public string IpAddress { get; set; }

        public string SubnetMask { get; set; }

        public string DefaultGateway { get; set; }

        public string DnsServer { get; set; }

        public string DhcpDnsServer { get; set; }

        public bool Dhcp { get; set; }
    }
}
