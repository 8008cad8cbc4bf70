/*
 * Proxy configuration sent over WCF. It holds one shared server and port with a one-for-all
 * switch, separate HTTP, HTTPS, FTP and SOCKS hosts with their ports, an override string, and
 * flags for enabling the proxy and ignoring localhost.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract]
    public class ProxySettingsDataContract : IExtensibleDataObject
    {
        [DataMember]
        public string ProxyServer { get; set; }

        [DataMember]
        public string ProxyOverride { get; set; }

        [DataMember]
        public bool ProxyEnabled { get; set; }

        [DataMember]
        public string ProxyHttp { get; set; }

        [DataMember]
        public string ProxyHttps { get; set; }

        [DataMember]
        public string ProxyFtp { get; set; }

        [DataMember]
        public string ProxySocks { get; set; }

        [DataMember]
        public bool ProxyOneForAllEnabled { get; set; }

        /// <summary>
        /// Ports are uint, so they can't be negative, but nothing here limits them to 65535.
        /// </summary>
        [DataMember]
        public uint ProxyServerPort { get; set; }

        [DataMember]
        public uint ProxyHttpPort { get; set; }

        [DataMember]
        public uint ProxyHttpsPort { get; set; }

        [DataMember]
        public uint ProxyFtpPort { get; set; }

        [DataMember]
        public uint ProxySocksPort { get; set; }

        [DataMember]
        public bool ProxyIgnoreLocalhostEnabled { get; set; }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
