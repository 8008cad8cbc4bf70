using System.ComponentModel;
using VisuNetCC4.Resources;
using VisuNetCC4.Resources.LanroLin5.VNCClient;
using VisuNetCC4.Shared.Localization;

namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v51.Enum
{
    /// <summary>
    /// ProxyType.
    /// conenction proxies.
    /// currently supported proxies: 
    /// Repeater (use hostname as REPEATER_ID:HOST)
    /// SOCKS5 (use hostname as socks5://SOCKS_HOST:SOCKS_PORT/
    /// SSH via PuTTY (use the hostname as ssh://host.you.want/to/connect/to:port
    /// USE IN FULL BUILD ONLY
    /// Valid types: None, Repeater, SOCKS5, VncServer RAW, LanroLin3.0, SSH, UltraVncMsLogon, UltraVncViaMsLogon, Real VNC
    /// Valid types: None to be used with standard VNC-Server, Testing for LanroLin3.0.
    /// </summary>
    [TypeConverter(typeof(VncConnectionProxyTypeEnumConverter))]
    public enum VncConnectionProxyTypeEnum
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// LanroLin3
        /// </summary>
        LanroLin3,

        /// <summary>
        /// /// Repeater (use hostname as REPEATER_ID:HOST)
        /// </summary>
        Repeater,

        /// <summary>
        /// SOCKS 5 
        /// </summary>
        Socks5,

        /// <summary>
        /// SSH
        /// </summary>
        SSH,

        /// <summary>
        /// Old version of RM Shell
        /// </summary>
        UltraVncMsLogon,

        /// <summary>
        /// Old version of RM Shell
        /// </summary>
        UltraVncViaMsLogon,

        /// <summary>
        /// VNC
        /// </summary>
        VncServerRaw
    }

    /// <summary>
    /// Localizes the display names from the shared enum resources under the "ConnectionProxyType"
    /// prefix. The resource keys must match these member names.
    /// </summary>
    internal class VncConnectionProxyTypeEnumConverter : EnumLocalizerTypeConverterBase<VncConnectionProxyTypeEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager
        {
            get { return VisuNetCC4.Resources.LanroLin5.VNCClient.Enums.ResourceManager; }
        }

        protected override string Prefix
        {
            get { return "ConnectionProxyType"; }
        }

    }

}
