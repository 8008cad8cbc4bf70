namespace VisuNetCC4.ProfileDialogs.VNC.v13
{
    using VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum;
    using DevExpress.Mvvm.DataAnnotations;
    using System.ComponentModel;
    using VisuNetCC4.ProfileDialogs.Common;
    using VisuNetCC4.ProfileDialogs.Properties;
    using VisuNetCC4.Views.RMDevices.DataTypes;

    /// <summary>
    /// Edit view model for VNC profile dialog
    /// </summary>
    [System.ComponentModel.DataAnnotations.MetadataType(typeof(EditVncProfileViewModel13.EditVncProfileViewModelMetaData))]
    public class EditVncProfileViewModel13 : EditProfileBaseViewModel
    {
        /// <summary>
        /// Indicates whether it is a "Windows NT" login
        /// </summary>
        private bool _windowsNtlm;

        /// <summary>
        /// Gets or sets the Remote Server.
        /// </summary>
        [XmlSetting]
        public virtual string RemoteServer { get; set; }

        /// <summary>
        /// Gets or sets the Remote Port.
        /// </summary>
        [XmlSetting]
        public virtual int RemotePort { get; set; }

        /// <summary>
        /// Gets or sets the User Password.
        /// </summary>
        [XmlSetting(XmlSettingsOptions.Encrypted)]
        public virtual string UserPassword { get; set; }

        /// <summary>
        /// Gets or sets if the Password changed.
        /// </summary>
        public virtual bool PasswordChanged { get; set; }

        /// <summary>
        /// Gets or sets whether this is a "VNC" login. Equivalent to not <see cref="WindowsNTLM" />
        /// </summary>
        public virtual bool VNC
        {
            // Nice And UI Friendly
            get
            {
                return !WindowsNTLM;
            }

            set
            {
                WindowsNTLM = !value;
            }
        }

        /// <summary>
        /// Gets or sets whether this is a "Windows NTLM" login
        /// </summary>
        [XmlSetting]
        public virtual bool WindowsNTLM
        {
            get
            {
                return _windowsNtlm;
            }
            set
            {
                if (value != _windowsNtlm)
                {
                    SetProperty(ref _windowsNtlm, value, nameof(WindowsNTLM));
                    RaisePropertyChanged(nameof(VNC));
                    RaisePropertyChanged(nameof(ShowPasswordTextEdit));
                }
            }
        }

        /// <summary>
        /// Gets or sets whether a password is required
        /// </summary>
        [XmlSetting]
        public virtual bool PasswordRequired { get; set; }

        /// <summary>
        /// Gets or sets the Windows domain
        /// </summary>
        [XmlSetting]
        public virtual string MsDomain { get; set; }

        /// <summary>
        /// Gets or sets the Windows username
        /// </summary>
        [XmlSetting]
        public virtual string MsUser { get; set; }

        /// <summary>
        /// Gets or sets the Windows password
        /// </summary>
        [XmlSetting]
        public virtual string MsPassword { get; set; }

        /// <summary>
        /// Gets or sets if the Windows Password changed.
        /// </summary>
        public virtual bool MsPasswordChanged { get; set; }

        /// <summary>
        /// Gets or sets if the connection is alive
        /// </summary>
        [XmlSetting]
        public virtual bool LifenessCheckEnabled { get; set; }

        /// <summary>
        /// Gets or sets the VNC client encoding
        /// </summary>
        [XmlSetting]
        public virtual VncEncodingEnum Encoding { get; set; }

        /// <summary>
        /// Gets or sets whether to copy a rectangle when performing an update
        /// </summary>
        [XmlSetting]
        public virtual bool CopyRect { get; set; }

        /// <summary>
        /// Gets or sets whether to cache the encoding
        /// </summary>
        [XmlSetting]
        public virtual bool CacheEncoding { get; set; }

        /// <summary>
        /// Gets or sets whether to use a "view only" session
        /// </summary>
        [XmlSetting]
        public virtual bool ViewOnly { get; set; }

        /// <summary>
        /// Gets or sets whether to request a shared session
        /// </summary>
        [XmlSetting]
        public virtual bool RequestSharedSession { get; set; }

        /// <summary>
        /// Gets or sets whether remote input is enabled
        /// </summary>
        [XmlSetting]
        public virtual bool RemoteInputEnabled { get; set; }

        /// <summary>
        /// Gets or sets if automatic reconnecting will be performed
        /// </summary>
        [XmlSetting]
        public virtual bool EnableAutoReconnect { get; set; }

        /// <summary>
        /// Gets or sets whether custom compression is being used
        /// </summary>
        [XmlSetting]
        public virtual bool CustomCompression { get; set; }

        /// <summary>
        /// Gets or sets the custom compression level
        /// </summary>
        [XmlSetting]
        public virtual int CustomCompressionLevel { get; set; }

        /// <summary>
        /// Gets or sets whether JPEG compression is being used
        /// </summary>
        [XmlSetting]
        public virtual bool JPEGCompression { get; set; }

        /// <summary>
        /// Gets or sets the JPEG compression rate
        /// </summary>
        [XmlSetting]
        public virtual int JPEGCompressionLevel { get; set; }

        /// <summary>
        /// Gets or sets the Color Depth
        /// </summary>
        [XmlSetting]
        public virtual VncColorDepthEnum ColorDepth { get; set; }

        /// <summary>
        /// Gets or sets the screen stretch mode
        /// </summary>
        [XmlSetting]
        public virtual VncScreenStretchModeEnum StretchMode { get; set; }

        /// <summary>
        /// Gets or sets the stretch rendering quality
        /// </summary>
        [XmlSetting]
        public virtual VncScreenStretchRenderingQualityEnum ScreenStretchRenderingQuality { get; set; }

        /// <summary>
        /// Gets or sets the name of the monitor on which the RM-Shell screen resides
        /// </summary>
        [XmlSetting(nullHandling: XmlSettingsOptions.Optional, nullValue: "")]
        public virtual string DisplayScreenDeviceName { get; set; }

        /// <summary>
        /// Gets or sets how the mouse cursor is handled
        /// </summary>
        [XmlSetting]
        public virtual VncCursorModeEnum MouseCursorMode { get; set; }

        /// <summary>
        /// Gets or sets the local cursor behaviour
        /// </summary>
        [XmlSetting]
        public virtual VncCursorTrackingModeEnum LocalCursor { get; set; }

        /// <summary>
        /// Gets or sets if to display the connection bar
        /// </summary>
        [XmlSetting]
        public virtual bool DisplayConnectionBar { get; set; }

        /// <summary>
        /// Gets or sets the proxy connection type
        /// </summary>
        [XmlSetting]
        public virtual VncConnectionProxyTypeEnum ProxyType { get; set; }

        /// <summary>
        /// Gets or sets the IP address to be used for a proxy server
        /// </summary>
        [XmlSetting]
        public virtual string ProxyIP { get; set; }

        /// <summary>
        /// Gets or sets the username for the proxy user
        /// </summary>
        [XmlSetting]
        public virtual string ProxyUser { get; set; }

        /// <summary>
        /// Gets or sets the proxy-user password
        /// </summary>
        [XmlSetting]
        public virtual string ProxyPassword { get; set; }

        /// <summary>
        /// Gets or sets if the proxy password was changed
        /// </summary>
        public virtual bool ProxyPasswordChanged { get; set; }

        /// <summary>
        /// Gets or sets the port being used on the proxy
        /// </summary>
        [XmlSetting]
        public virtual int ProxyPort { get; set; }

        /// <summary>
        /// Gets or sets the encryption plugin type
        /// </summary>
        [XmlSetting]
        public virtual VncEncryptionPluginTypeEnum EncryptionPlugin { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show message boxes
        /// </summary>
        [XmlSetting]
        public virtual bool ShowMessageBoxes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to disable the clipboard
        /// </summary>
        [XmlSetting]
        public virtual bool DisableClipboard { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to enable the hot key ctrl alt del
        /// </summary>
        [XmlSetting]
        public virtual bool EnableHotKeyCtrlAltDel { get; set; }

        /// <summary>
        /// Gets or sets the hot key ctrl alt del
        /// </summary>
        [XmlSetting]
        public virtual long HotKeyCtrlAltDel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to capture alt and winkey
        /// </summary>
        [XmlSetting(nullHandling: XmlSettingsOptions.Optional, nullValue: "true")]
        public virtual bool CaptureAltAndWinKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to enable multi monitors
        /// </summary>
        [XmlSetting]
        public virtual bool EnableMultiMonitor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to block when close
        /// </summary>
        [XmlSetting]
        public virtual bool BlockClose { get; set; }

        /// <summary>
        /// Gets a value indicating whether to show the password text bar
        /// </summary>
        public bool ShowPasswordTextEdit
        {
            get
            {
                return VNC && PasswordRequired;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditVncProfileViewModel13" /> class.
        /// </summary>
        /// <param name="profile">
        /// The profile.
        /// </param>
        /// <param name="device">
        /// The device.
        /// </param>
        public EditVncProfileViewModel13(ProfileItem profile, Models.XmlRMDevice device)
            : base(profile, device)
        {
            Load();
            this.PropertyChanged += OnPropertyChanged;
        }

        /// <inheritdoc cref="IDataErrorInfo" />
        public override string this[string columnName]
        {
            get
            {
                var result = base[columnName];
                if (columnName == nameof(RemotePort) && RemotePort < 1)
                {
                    result = Strings.PortMustBePositiveInteger_ErrorMessage;
                }

                return result;
            }
        }

        /// <summary>
        /// Response on the current object property value changes
        /// </summary>
        /// <param name="sender">
        /// The sender object
        /// The current object instance.
        /// </param>
        /// <param name="e">
        /// The event arguments
        /// </param>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PasswordRequired")
            {
                RaisePropertyChanged(nameof(ShowPasswordTextEdit));
            }
        }

        /// <summary>
        /// Metadata provider
        /// </summary>
        public class EditVncProfileViewModelMetaData : IMetadataProvider<EditVncProfileViewModel13>
        {
            /// <summary>
            /// Builds the metadata.
            /// </summary>
            /// <param name="builder">
            /// The metadata builder.
            /// </param>
            public void BuildMetadata(MetadataBuilder<EditVncProfileViewModel13> builder)
            {
            }
        }
    }
}
