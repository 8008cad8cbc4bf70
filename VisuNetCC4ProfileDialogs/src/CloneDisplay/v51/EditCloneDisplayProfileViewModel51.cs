using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.ProfileDialogs.CloneDisplay.v51.DataType;
using VisuNetCC4.Resources.LanroLin5.VNCClient;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VncCursorModeEnum = VisuNetCC4.ProfileDialogs.CloneDisplay.v51.Enum.VncCursorModeEnum;
using VncCursorTrackingModeEnum = VisuNetCC4.ProfileDialogs.CloneDisplay.v51.Enum.VncCursorTrackingModeEnum;
using VncEncodingEnum = VisuNetCC4.ProfileDialogs.CloneDisplay.v51.Enum.VncEncodingEnum;
using VncEncryptionPluginTypeEnum = VisuNetCC4.ProfileDialogs.CloneDisplay.v51.Enum.VncEncryptionPluginTypeEnum;
using VncScreenStretchModeEnum = VisuNetCC4.ProfileDialogs.CloneDisplay.v51.Enum.VncScreenStretchModeEnum;
using VncScreenStretchRenderingQualityEnum = VisuNetCC4.ProfileDialogs.CloneDisplay.v51.Enum.VncScreenStretchRenderingQualityEnum;
using VncColorDepthEnum = VisuNetCC4.ProfileDialogs.CloneDisplay.v51.Enum.VncColorDepthEnum;
using VncConnectionProxyTypeEnum = VisuNetCC4.ProfileDialogs.CloneDisplay.v51.Enum.VncConnectionProxyTypeEnum;

namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v51
{
    /// <summary>
    /// View model for the v5.1 profile dialog. Besides the plain XML settings it carries a
    /// secure-tunnel block, stored as one serialized STClientSettings element, that redirects the
    /// connection target while enabled.
    /// </summary>
    public class EditCloneDisplayProfileViewModel51 : EditProfileBaseViewModel
    {
        /// <summary>
        /// Remote server as shown in the view.
        /// </summary>
        public virtual string RemoteServerForView
        {
            // While the tunnel is enabled RemoteServer holds "localhost", so the real host shown
            // to the user is read from the tunnel settings instead.
            get
            {
                if (SecureTunnelEnable)
                {
                    return SecureTunnelRemoteServer;
                }
                else
                {
                    return RemoteServer;
                }

            }
            // Writes go to whichever field currently holds the real host, so editing in the view
            // never overwrites the "localhost" redirect while the tunnel is on.
            set
            {
                if (SecureTunnelEnable)
                {
                    SecureTunnelRemoteServer = value;
                }
                else
                {
                    RemoteServer = value;
                }

                RaisePropertyChanged("RemoteServerForView");
            }
        }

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
        /// Loaded and saved as a whole XML element by the AutoLoadProperty and AutoSaveProperty
        /// overrides below, not by the base per-value handling. The wrapper properties that follow
        /// dereference it, so it must be non-null before any of them is read.
        /// </summary>
        [XmlSetting]
        public virtual STClientSettings STClientSettings
        {
            get; set;
        }

        /// <summary>
        /// Enabling swaps the addresses: the real host moves into the tunnel settings, the client
        /// targets "localhost" on the tunnel port, and auto-reconnect is forced on. Disabling swaps
        /// them back and resets the port to 5900. Setting the same value twice repeats the swap, so
        /// a second true copies "localhost" over the stored real host.
        /// </summary>
        public bool SecureTunnelEnable
        {
            get { return STClientSettings.SecureTunnelEnable; }
            set
            {
                // The swaps run before SetProperty stores the flag, so RemoteServerForView still
                // reads the previous source during them and is only refreshed afterwards.
                if (value)
                {
                    SecureTunnelRemoteServer = RemoteServer;
                    RemoteServer = "localhost";
                    // Example: with the default tunnel settings RemotePort becomes 22314, the
                    // value held in SecureTunnelRemotePort.
                    RemotePort = SecureTunnelRemotePort;

                    EnableAutoReconnect = true;
                }
                else
                {
                    RemoteServer = SecureTunnelRemoteServer;
                    // A manually chosen port is not kept across a disable; it always comes back as
                    // 5900.
                    RemotePort = 5900;

                    SecureTunnelRemoteServer = "localhost";
                }

                SetProperty(ref STClientSettings.SecureTunnelEnable, value, "SecureTunnelEnable");
                // EnableAutoReconnect and RemoteServer are plain auto-properties, so the view only
                // learns of the changes through these explicit notifications.
                RaisePropertiesChanged("RemoteServerForView", "EnableAutoReconnect");
            }
        }

        /// <summary>
        /// These wrappers write straight into the fields of the shared STClientSettings instance by
        /// ref, so edits are saved with that block.
        /// </summary>
        public string SecureTunnelRemoteServer
        {
            get { return STClientSettings.SecureTunnelRemoteServer; }
            set { SetProperty(ref STClientSettings.SecureTunnelRemoteServer, value, "SecureTunnelRemoteServer"); }
        }

        public int SecureTunnelRemotePort
        {
            get { return STClientSettings.SecureTunnelRemotePort; }
            set { SetProperty(ref STClientSettings.SecureTunnelRemotePort, value, "SecureTunnelRemotePort"); }
        }

        public int SecureTunnelLocalPort
        {
            get { return STClientSettings.SecureTunnelLocalPort; }
            set { SetProperty(ref STClientSettings.SecureTunnelLocalPort, value, "SecureTunnelLocalPort"); }
        }

        public int SecureTunnelLocalPortRange
        {
            get { return STClientSettings.SecureTunnelLocalPortRange; }
            set { SetProperty(ref STClientSettings.SecureTunnelLocalPortRange, value, "SecureTunnelLocalPortRange"); }
        }

        public bool SecureTunnelCertificateAllowDefault
        {
            get { return STClientSettings.SecureTunnelCertificateAllowDefault; }
            set { SetProperty(ref STClientSettings.SecureTunnelCertificateAllowDefault, value, "SecureTunnelCertificateAllowDefault"); }
        }

        public bool SecureTunnelCertificateIgnoreNameMismatch
        {
            get { return STClientSettings.SecureTunnelCertificateIgnoreNameMismatch; }
            set { SetProperty(ref STClientSettings.SecureTunnelCertificateIgnoreNameMismatch, value, "SecureTunnelCertificateIgnoreNameMismatch"); }
        }

        public bool SecureTunnelCertificateIgnoreChainError
        {
            get { return STClientSettings.SecureTunnelCertificateIgnoreChainError; }
            set { SetProperty(ref STClientSettings.SecureTunnelCertificateIgnoreChainError, value, "SecureTunnelCertificateIgnoreChainError"); }
        }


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
        /// Enable multi-monitor support.
        /// </summary>
        [XmlSetting]
        public virtual bool EnableMultiMonitor { get; set; }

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
        /// Should Windows buttons (i.e. ALT+TAB) be captured by the VNC viewer?
        /// </summary>
        [XmlSetting]
        public virtual bool CaptureAltAndWinKey { get; set; }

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
        /// STClientSettings is read by deserializing the entire element named after the property.
        /// Every other property type falls through to the base loader.
        /// </summary>
        protected override void AutoLoadProperty(PropertyInfo prop)
        {
            if (prop.PropertyType == typeof(STClientSettings))
            {
                var xmlSettingAttribute = GetXmlSettingsAttribute(prop);

                var elementName = prop.Name;
                var element = Doc.Element(elementName);

                var propertyValue = new STClientSettings();

                // With no element present, the loaded settings use the class defaults but with the
                // tunnel forced off. The result is only applied when the attribute marks the
                // setting as required.
                if (element == null)
                {
                    propertyValue.SecureTunnelEnable = false;
                }
                else
                {
                    var serializerSettings = new XmlRootAttribute { ElementName = elementName };
                    var serializer = new XmlSerializer(typeof(STClientSettings), serializerSettings);
                    // The root name is overridden to the property name, because save replaces the
                    // element with one whose root comes from the serializer and is looked up by
                    // property name on load.
                    propertyValue = (STClientSettings)serializer.Deserialize(element.CreateReader());
                }

                // For an optional setting with no element, the property is left unchanged and is
                // not recorded as loaded.
                if (!xmlSettingAttribute.IsRequired && element == null)
                {
                    return;
                }

                prop.SetValue(this, propertyValue);
                _propertiesLoaded.Add(prop.Name);
                return;
            }

            base.AutoLoadProperty(prop);
        }

        /// <summary>
        /// Serializes STClientSettings and swaps it in for the existing element. A placeholder
        /// element is added first so ReplaceWith always has a target.
        /// </summary>
        protected override void AutoSaveProperty(PropertyInfo prop)
        {
            if (prop.PropertyType == typeof(STClientSettings))
            {
                var element = Doc.Element(prop.Name);

                if (element == null)
                {
                    element = new XElement(prop.Name);
                    Doc.Add(element);
                }

                // Create an xml serializer.
                MemoryStream stream = null;
                XElement newElement;
                try
                {
                    stream = new MemoryStream();
                    // Disposing the StreamWriter flushes it, but the bytes are read inside the
                    // using block. This relies on the serializer having flushed the writer
                    // already.
                    using (TextWriter tw = new StreamWriter(stream))
                    {
                        var serializer = new XmlSerializer(typeof(STClientSettings));

                        // Serialize to the text writer and convert to an element.
                        serializer.Serialize(tw, STClientSettings);
                        // The writer's default encoding is UTF-8, so the bytes are decoded as
                        // UTF-8 and a non-ASCII tunnel server name is kept.
                        newElement = XElement.Parse(System.Text.Encoding.UTF8.GetString(stream.ToArray()));
                    }
                }
                finally
                {
                    stream?.Dispose();
                }

                // If the conversion was successful, replace the existing element with the new element.
                if (newElement != null)
                {
                    element.ReplaceWith(newElement);
                }

                _propertiesSaved.Add(prop.Name);
                return;
            }

            base.AutoSaveProperty(prop);
        }

        /// <summary>
        /// Loads all settings from the profile XML, then marks the model clean so the values just
        /// loaded do not count as user edits.
        /// </summary>
        public EditCloneDisplayProfileViewModel51(ProfileItem profile, XmlRMDevice device)
            : base(profile, device)
        {
            Load();
            MarkClean();
        }
    }
}
