using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum;
using VisuNetCC4.Resources.LanroLin5.VNCClient;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VncCursorModeEnum = VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum.VncCursorModeEnum;
using VncCursorTrackingModeEnum = VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum.VncCursorTrackingModeEnum;
using VncEncodingEnum = VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum.VncEncodingEnum;
using VncEncryptionPluginTypeEnum = VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum.VncEncryptionPluginTypeEnum;
using VncScreenStretchModeEnum = VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum.VncScreenStretchModeEnum;
using VncScreenStretchRenderingQualityEnum = VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum.VncScreenStretchRenderingQualityEnum;
using VncColorDepthEnum = VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum.VncColorDepthEnum;
using VncConnectionProxyTypeEnum = VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum.VncConnectionProxyTypeEnum;

namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v13
{
    /// <summary>
    /// View model for the v1.3 profile dialog. It has no secure-tunnel options, so every setting
    /// goes through the base per-property XML handling.
    /// </summary>
    public class EditCloneDisplayProfileViewModel13 : EditProfileBaseViewModel
    {
        /// <summary>
        /// Remote server.
        /// </summary>
        [XmlSetting]
        public virtual string RemoteServer { get; set; }

        /// <summary>
        /// Whether to use default password or not.
        /// </summary>
        [XmlSetting]
        public virtual bool UseDefaultPassword { get; set; }

        /// <summary>
        /// User password.
        /// </summary>
        [XmlSetting]
        public virtual string UserPassword { get; set; }

        /// <summary>
        /// Flag indicating whether user password has been changed.
        /// </summary>
        public virtual bool UserPasswordChanged { get; set; }

        /// <summary>
        /// Is the user allowed to interact with the remote server?
        /// </summary>
        [XmlSetting]
        public virtual bool ViewOnly { get; set; }

        /// <summary>
        /// Should Auto-reconnect be enabled?
        /// </summary>
        [XmlSetting]
        public virtual bool EnableAutoReconnect { get; set; }

        /// <summary>
        /// Should the RM-Shell 3 compatibility mode be enabled?
        /// </summary>
        [XmlSetting]
        public virtual bool UseLanroLin3CompatabilityMode { get; set; }

        /// <summary>
        /// Display connection bar.
        /// </summary>
        [XmlSetting]
        public virtual bool DisplayConnectionBar { get; set; }

        /// <summary>
        /// Block close.
        /// </summary>
        [XmlSetting]
        public virtual bool BlockClose { get; set; }

        /// <summary>
        /// What screen stretch-mode should be used?
        /// </summary>
        [XmlSetting]
        public virtual VncScreenStretchModeEnum StretchMode { get; set; }

        /// <summary>
        /// Which cursor mode should be used?
        /// </summary>
        [XmlSetting]
        public virtual VncCursorModeEnum MouseCursorMode { get; set; }

        /// <summary>
        /// Which local cursor tracking mode should be used?
        /// </summary>
        [XmlSetting]
        public virtual VncCursorTrackingModeEnum LocalCursor { get; set; }

        /// <summary>
        /// An empty default lets a missing element load as an empty device name.
        /// </summary>
        [XmlSetting(default_value: "")]
        public virtual string DisplayScreenDeviceName { get; set; }

        /// <summary>
        /// Enable multi-monitor support.
        /// </summary>
        [XmlSetting]
        public virtual bool EnableMultiMonitor { get; set; }

        /// <summary>
        /// VNC server TCP port to use when establishing session.
        /// </summary>
        [XmlSetting]
        public virtual int RemotePort { get; set; }

        /// <summary>
        /// Is password required?
        /// </summary>
        [XmlSetting]
        public virtual bool PasswordRequired { get; set; }


        /// <summary>
        /// Should previous encodings cache be used?
        /// </summary>
        [XmlSetting]
        public virtual bool CacheEncoding { get; set; }

        /// <summary>
        /// ColorDepth.
        /// the color-depth in reduced color-depth mode
        /// Valid types: MSB1, MSB2, MSB3, MSB4, MSB5, MSB6, MSB7, MSB8
        /// </summary>
        [XmlSetting]
        public virtual VncColorDepthEnum ColorDepth { get; set; }

        /// <summary>
        /// CopyRect.
        /// whether to activate the copy rectangle encoding
        /// Rumors says this works only with certain VNC-Server implementations, so it is safer to leave this setting false
        /// Valid Types: True / False
        /// </summary>
        [XmlSetting]
        public virtual bool CopyRect { get; set; }

        /// <summary>
        /// CustomCompression.
        /// whether to activate custom compression, is default true
        /// custom compression should be a LZ77 based compressor like zip or gzip
        /// Valid Types: True / False
        /// </summary>
        [XmlSetting]
        public virtual bool CustomCompression { get; set; }

        /// <summary>
        /// CustomCompressionLevel
        /// the level of custom compression to use when enabled... can be 0-9... Zero = None... Nine = max
        /// Valid Types: 0-9
        /// </summary>
        [XmlSetting]
        public virtual int CustomCompressionLevel { get; set; }

        /// <summary>
        /// DisableClipboard.
        /// whether to use the clipboard and to send it to the server on connect
        /// Valid Types: True / False
        /// </summary>
        [XmlSetting]
        public virtual bool DisableClipboard { get; set; }

        /// <summary>
        /// EnableHotKeyCtrlAltDel.
        /// whether to activate hte Ctrl-Alt-Del keystroke handling.
        /// Valid Types: True / False
        /// </summary>
        [XmlSetting]
        public virtual bool EnableHotKeyCtrlAltDel { get; set; }

        /// <summary>
        /// Encoding.
        /// which encoding to use
        /// Valid types: RRE, Hextile, RAW, ZLIB, ZRLE
        /// </summary>
        [XmlSetting]
        public virtual VncEncodingEnum Encoding { get; set; }

        /// <summary>
        /// EncryptionPlugin.
        /// How to encrypt the session.
        /// NOT IMPLEMENTED YET!!!
        /// Valid Types: None, AES256-SHA1, ZipAESAES256-SHA1
        /// </summary>
        [XmlSetting]
        public virtual VncEncryptionPluginTypeEnum EncryptionPlugin { get; set; }

        /// <summary>
        /// HotKeyCtrlAltDel.
        /// HotKeyCtrlAltDel
        /// The keystroke that triggers the Ctrl-Alt-Del functionality, by default is Shift+Ctrl+End, can be any other key, port to long type);
        /// </summary>
        [XmlSetting]
        public virtual long HotKeyCtrlAltDel { get; set; }

        /// <summary>
        /// JPEGCompression.
        /// whether to activate JPEG compression
        /// should only be used with RAW encoding. By default it is switched off.
        /// Valid Types: True / False
        /// </summary>
        [XmlSetting]
        public virtual bool JPEGCompression { get; set; }

        /// <summary>
        /// JPEGCompressionLevel.
        /// The level of JPEG compression to be used. Can be 0-9... Zero = None... Nine = max... By default it is set to value 3.
        /// Valid Types: 0-9
        /// </summary>
        [XmlSetting]
        public virtual int JPEGCompressionLevel { get; set; }

        /// <summary>
        /// MsDomain.
        /// If the proxy type is set to "UltraVNC MS Logon, the domain
        /// </summary>
        [XmlSetting]
        public virtual string MsDomain { get; set; }

        /// <summary>
        /// MsPassword.
        /// If the proxy type is set to "UltraVNC MS Logon, the user password
        /// </summary>
        [XmlSetting]
        public virtual string MsPassword { get; set; }

        /// <summary>
        /// MsUser.
        /// If the proxy type is set to "UltraVNC MS Logon, the domain user
        /// </summary>
        [XmlSetting]
        public virtual string MsUser { get; set; }

        /// <summary>
        /// ProxyIP.
        /// If the proxy type is set 
        /// </summary>
        [XmlSetting]
        public virtual string ProxyIP { get; set; }

        /// <summary>
        /// ProxyPassword.
        /// If the proxy type is set to "Repeater.  The password to be used to authenticate this specific connection.
        /// ONLY use this parameter if you are not using the default password. If the default password exists in the 
        /// registry and you use this param, this param will be ignored.
        /// </summary>
        [XmlSetting]
        public virtual string ProxyPassword { get; set; }

        /// <summary>
        /// ProxyPort.
        /// If the proxy type is set 
        /// </summary>
        [XmlSetting]
        public virtual string ProxyPort { get; set; }

        /// <summary>
        /// ProxyType.
        /// conenction proxies.
        /// currently supported proxies: 
        /// Repeater (use hostname as REPEATER_ID:HOST)
        /// SOCKS5 (use hostname as socks5://SOCKS_HOST:SOCKS_PORT/
        /// SSH via PuTTY (use the hostname as ssh://host.you.want/to/connect/to:port
        /// USE IN FULL BUILD ONLY
        /// Valid types: None to be used with standard VNC-Server, Testing for LanroLin3.0
        /// </summary>
        [XmlSetting]
        public virtual VncConnectionProxyTypeEnum ProxyType { get; set; }

        /// <summary>
        /// ProxyUser.
        /// If the proxy type is set to "UltraVNC MS Logon, the user name
        /// </summary>
        [XmlSetting]
        public virtual string ProxyUser { get; set; }

        /// <summary>
        /// RequestSharedSession.
        /// whether to request that the server not enforce exclusivtiy in session
        /// IF UNSURE, LEAVE SET TO TRUE.
        /// Valid Types: True / False
        /// </summary>
        [XmlSetting]
        public virtual bool RequestSharedSession { get; set; }

        /// <summary>
        /// RemoteInputEnabled.
        /// Set to False to turn off mouse/keyboard events being sent to VNC host. 
        /// </summary>
        [XmlSetting]
        public virtual bool RemoteInputEnabled { get; set; }

        /// <summary>
        /// ScreenStretchRenderingQuality.
        /// the quality of the screen stretch rendering mode
        /// Valid Types: Low / High
        /// </summary>
        [XmlSetting]
        public virtual VncScreenStretchRenderingQualityEnum ScreenStretchRenderingQuality { get; set; }

        /// <summary>
        /// WindowsNTLM.
        /// the default connection method in the Runtime. TRUE for Windows NT Domain via the current User.
        /// Valid Types: True / False;
        /// </summary>
        [XmlSetting]
        public virtual bool WindowsNTLM { get; set; }

        /// <summary>
        /// LifenessCheckEnabled.
        /// lets handle the connection detection on the Runtime Side
        /// This boolean value must always be false. Internal use only
        /// Valid Types: True / False
        /// </summary>
        [XmlSetting]
        public virtual bool LifenessCheckEnabled { get; set; }

        /// <summary>
        /// ShowMessageBoxes.
        /// no need for added message boxes.  Keep "False" on all Runtime
        /// Valid Types: True / False
        /// </summary>
        [XmlSetting]
        public virtual bool ShowMessageBoxes { get; set; }

        /// <summary>
        /// CaptureAltAndWinKey.
        /// Should Windows buttons (i.e. ALT+TAB) be captured by the VNC viewer?
        /// </summary>
        [XmlSetting]
        public virtual bool CaptureAltAndWinKey { get; set; }

        /// <summary>
        /// Loads all settings from the profile XML, then marks the model clean so the values just
        /// loaded do not count as user edits.
        /// </summary>
        public EditCloneDisplayProfileViewModel13(ProfileItem profile, XmlRMDevice device)
            : base(profile, device)
        {
            Load();
            MarkClean();
        }
    }
}
