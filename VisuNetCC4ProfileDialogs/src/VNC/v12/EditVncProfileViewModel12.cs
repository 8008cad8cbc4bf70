/*
 * Backs the VNC profile editing dialog with one bindable property per connection setting, plus a
 * port check layered over the inherited validation. After the inherited Load has run, the
 * constructor subscribes to its own PropertyChanged event. WindowsNTLM is the stored switch
 * between NTLM and VNC authentication: the VNC property simply inverts it, and
 * ShowPasswordTextEdit is true only for VNC with PasswordRequired set. Both the WindowsNTLM setter
 * and the PropertyChanged handler raise ShowPasswordTextEdit, so the password field follows either
 * input. The small converter classes at the end register each VNC enum with a prefix in the Enums
 * resource set.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.ProfileDialogs.Properties;
using VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum;
using VisuNetCC4.ProfileDialogs.VNC.v13;
using VisuNetCC4.Resources.LanroLin5.VNCClient;
using VisuNetCC4.Shared.Localization;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.ProfileDialogs.VNC.v12
{
    /// <summary>
    /// The MetadataType attribute links the view model to the nested
    /// EditVncProfileViewModelMetaData class for data-annotation and DevExpress metadata lookup.
    /// </summary>
    [System.ComponentModel.DataAnnotations.MetadataType(typeof(EditVncProfileViewModelMetaData))]
    public class EditVncProfileViewModel12 : EditProfileBaseViewModel
    {
        /// <summary>
        /// Implements the DevExpress IMetadataProvider interface for this view model type;
        /// BuildMetadata receives the fluent MetadataBuilder for it.
        /// </summary>
        public class EditVncProfileViewModelMetaData : IMetadataProvider<EditVncProfileViewModel12>
        {
            public void BuildMetadata(MetadataBuilder<EditVncProfileViewModel12> builder)
            {
            }
        }

        #region Properties

        [XmlSetting]
        public virtual string RemoteServer { get; set; }


        [XmlSetting]
        public virtual int RemotePort { get; set; }


        /// <summary>
        /// Of the three passwords, only this one is marked XmlSettingsOptions.Encrypted; MsPassword
        /// and ProxyPassword carry the plain attribute.
        /// </summary>
        [XmlSetting(XmlSettingsOptions.Encrypted)]
        public virtual string UserPassword { get; set; }


        /// <summary>
        /// Has no XmlSetting attribute, as is also true of MsPasswordChanged and
        /// ProxyPasswordChanged.
        /// </summary>
        public virtual bool PasswordChanged { get; set; }

        /// <summary>
        /// Has no field of its own: reading it returns !WindowsNTLM and writing it stores the
        /// opposite value there. For example, VNC = false sets WindowsNTLM to true, and that setter
        /// raises both change events.
        /// </summary>
        public virtual bool VNC { get { return !WindowsNTLM; } set { WindowsNTLM = !value; } }

        private bool _windowsNtlm;

        [XmlSetting]
        public virtual bool WindowsNTLM
        {
            get { return _windowsNtlm; }
            set
            {
                // Returns early on an unchanged value, so assigning the same flag twice raises
                // nothing.
                if (value != _windowsNtlm)
                {
                    SetProperty(ref _windowsNtlm, value, nameof(WindowsNTLM));
                    // VNC and ShowPasswordTextEdit are both computed from this field, so both are
                    // announced after the field is updated; without these lines, bindings to them
                    // would keep stale values.
                    RaisePropertyChanged(nameof(VNC));
                    RaisePropertyChanged(nameof(ShowPasswordTextEdit));
                }
            }
        }

        [XmlSetting]
        public virtual bool PasswordRequired { get; set; }


        [XmlSetting]
        public virtual string MsDomain { get; set; }


        [XmlSetting]
        public virtual string MsUser { get; set; }


        [XmlSetting]
        public virtual string MsPassword { get; set; }

        public virtual bool MsPasswordChanged { get; set; }

        [XmlSetting]
        public virtual bool LifenessCheckEnabled { get; set; }

        [XmlSetting]
        public virtual VncEncodingEnum Encoding { get; set; }


        [XmlSetting]
        public virtual bool CopyRect { get; set; }


        [XmlSetting]
        public virtual bool CacheEncoding { get; set; }


        [XmlSetting]
        public virtual bool ViewOnly { get; set; }


        [XmlSetting]
        public virtual bool RequestSharedSession { get; set; }


        [XmlSetting]
        public virtual bool RemoteInputEnabled { get; set; }

        [XmlSetting]
        public virtual bool EnableAutoReconnect { get; set; }

        [XmlSetting]
        public virtual bool CustomCompression { get; set; }


        [XmlSetting]
        public virtual int CustomCompressionLevel { get; set; }


        [XmlSetting]
        public virtual bool JPEGCompression { get; set; }


        [XmlSetting]
        public virtual int JPEGCompressionLevel { get; set; }


        [XmlSetting]
        public virtual VncColorDepthEnum ColorDepth { get; set; }


        [XmlSetting]
        public virtual VncScreenStretchModeEnum StretchMode { get; set; }

        [XmlSetting]
        public virtual VncScreenStretchRenderingQualityEnum ScreenStretchRenderingQuality { get; set; }

        /// <summary>
        /// Marked Optional and given an empty string as the attribute's second argument, unlike
        /// every other XmlSetting here.
        /// </summary>
        [XmlSetting(XmlSettingsOptions.Optional, "")]
        public virtual string DisplayScreenDeviceName { get; set; }


        [XmlSetting]
        public virtual VncCursorModeEnum MouseCursorMode { get; set; }


        [XmlSetting]
        public virtual VncCursorTrackingModeEnum LocalCursor { get; set; }


        [XmlSetting]
        public virtual bool DisplayConnectionBar { get; set; }


        [XmlSetting]
        public virtual VncConnectionProxyTypeEnum ProxyType { get; set; }


        [XmlSetting]
        public virtual string ProxyIP { get; set; }


        [XmlSetting]
        public virtual string ProxyUser { get; set; }


        [XmlSetting]
        public virtual string ProxyPassword { get; set; }

        public virtual bool ProxyPasswordChanged { get; set; }

        [XmlSetting]
        public virtual int ProxyPort { get; set; }


        [XmlSetting]
        public virtual VncEncryptionPluginTypeEnum EncryptionPlugin { get; set; }


        [XmlSetting]
        public virtual bool ShowMessageBoxes { get; set; }


        [XmlSetting]
        public virtual bool DisableClipboard { get; set; }


        [XmlSetting]
        public virtual bool EnableHotKeyCtrlAltDel { get; set; }


        [XmlSetting]
        public virtual long HotKeyCtrlAltDel { get; set; }

        [XmlSetting]
        public virtual bool EnableMultiMonitor { get; set; }

        [XmlSetting]
        public virtual bool BlockClose { get; set; }

        /// <summary>
        /// Combines both inputs. With WindowsNTLM true it is false whatever PasswordRequired says;
        /// with WindowsNTLM false it equals PasswordRequired.
        /// </summary>
        public bool ShowPasswordTextEdit => VNC && PasswordRequired;

        #endregion


        public EditVncProfileViewModel12(ProfileItem profile, Models.XmlRMDevice device)
            : base(profile, device)
        {
            // Load is called first and the handler attached afterwards, so PasswordRequired
            // changes raised during loading do not trigger the ShowPasswordTextEdit notification
            // from OnPropertyChanged.
            Load();
            PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Validation message per bound property name. Every name gets the inherited message, and
        /// only RemotePort can replace it with a local rule.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                var error = base[columnName];

                switch (columnName)
                {
                    case nameof(RemotePort):
                        // Ports below 1 are rejected: 0 yields the port error message, while 1 or
                        // 5900 keeps the inherited result unchanged.
                        if (RemotePort < 1)
                            error = Strings.PortMustBePositiveInteger_ErrorMessage;
                        break;

                }

                return error;
            }
        }

        /// <summary>
        /// ShowPasswordTextEdit depends on PasswordRequired but is read-only, so its change must be
        /// announced whenever a PasswordRequired notification arrives. Other property names fall
        /// through the switch with no effect.
        /// </summary>
        private void OnPropertyChanged(System.Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                case nameof(PasswordRequired):
                    RaisePropertyChanged(nameof(ShowPasswordTextEdit));
                    break;
            }
        }
    }

    /// <summary>
    /// Each converter subclasses EnumLocalizerTypeConverterBase for one enum, supplying
    /// Enums.ResourceManager and a prefix string.
    /// </summary>
    class VncScreenStretchRenderingQualityEnumConverter : EnumLocalizerTypeConverterBase<VncScreenStretchRenderingQualityEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => Enums.ResourceManager;

        protected override string Prefix => "ScreenStretchRenderingQuality";
    }


    class VncColorDepthEnumConverter : EnumLocalizerTypeConverterBase<VncColorDepthEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => Enums.ResourceManager;

        protected override string Prefix => "ColorDepth";
    }

    class VncConnectionProxyTypeEnumConverter : EnumLocalizerTypeConverterBase<VncConnectionProxyTypeEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => Enums.ResourceManager;

        protected override string Prefix => "ConnectionProxyType";
    }

    class VncCursorModeEnumConverter : EnumLocalizerTypeConverterBase<VncCursorModeEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => Enums.ResourceManager;

        protected override string Prefix => "CursorMode";
    }

    class VncCursorTrackingModeEnumConverter : EnumLocalizerTypeConverterBase<VncCursorTrackingModeEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => Enums.ResourceManager;

        protected override string Prefix => "CursorTrackingMode";
    }

    class VncEncodingEnumConverter : EnumLocalizerTypeConverterBase<VncEncodingEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => Enums.ResourceManager;

        /// <summary>
        /// The prefix is not simply the enum name: VncEncodingEnum uses VNCEncoding, while most of
        /// the others drop the Vnc part and the Enum suffix.
        /// </summary>
        protected override string Prefix => "VNCEncoding";
    }

    class VncEncryptionPluginTypeEnumConverter : EnumLocalizerTypeConverterBase<VncEncryptionPluginTypeEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => Enums.ResourceManager;

        protected override string Prefix => "EncryptionPluginType";
    }

    class VncScreenStretchModeEnumConverter : EnumLocalizerTypeConverterBase<VncScreenStretchModeEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => Enums.ResourceManager;

        protected override string Prefix => "ScreenStretchMode";
    }
}
