using System.Linq;
using LanroLin.FactoryReset.Shared.Models;
using LanroLin.FactoryReset.Shared.Models.AutoRunScript;
using VisuNetCC4.Models;

namespace VisuNetCC4.Wizards.General.Models.FactoryReset
{
    /// <summary>
    /// The autorun script of one device, as the image wizards fill it in. The share password stays
    /// out of the script: the device gets it in plain text beside the script and keeps it encrypted
    /// with its own key.
    /// </summary>
    public class AutoRunScriptWrapper
    {
        /// <summary>
        /// The script takes the device's network adapters from its settings, so that the device
        /// gets its network configuration back after the image.
        /// </summary>
        public AutoRunScriptWrapper(XmlRMDevice referenceDevice, AutoRunType autoRunType)
        {
            this.ReferenceDevice = referenceDevice;
            var adapters = referenceDevice.OfflineData?.ShellInformationData?.NetworkAdapterInfo;
            this.AutoRunScript = new AutoRunScript
            {
                AutoRunType = autoRunType,
                NetworkInterfaceDatas = adapters == null ? new NetworkInterfaceData[0] : adapters.Select(adapter => new NetworkInterfaceData
                {
                    NetworkInterfaceId = adapter.NetworkInterfaceId,
                    MacAddress = adapter.MacAddress,
                    NetworkAdapterName = adapter.NetworkAdapterName,
                    NetworkAdapterDescription = adapter.NetworkAdapterDescription,
                    IpAddress = adapter.IpAddress,
                    SubnetMask = adapter.SubnetMask,
                    DefaultGateway = adapter.DefaultGateway,
                    DnsServer = adapter.DnsServer,
                    DhcpDnsServer = adapter.DhcpDnsServer,
                    Dhcp = adapter.Dhcp
                }).ToArray()
            };
        }

        public XmlRMDevice ReferenceDevice { get; }

        public AutoRunScript AutoRunScript { get; }

        public string NetworkSharePasswordPlainText { get; set; }

        /// <summary>
        /// The serial number of the device's settings; the image pages match their device rows to
        /// the scripts by it.
        /// </summary>
        public string SerialNumber => this.ReferenceDevice.OfflineData?.ShellInformationData?.SerialNumber;
    }
}
