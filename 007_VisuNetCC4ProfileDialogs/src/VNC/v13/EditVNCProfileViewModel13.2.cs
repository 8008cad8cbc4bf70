using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using System.Text;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.ProfileDialogs.Properties;
using VisuNetCC4.Shared.Localization;
using VisuNetCC4.Views.RMDevices.DataTypes;
using p = VisuNetCC4.ProfileDialogs.Properties.Resources;
using r = VisuNetCC4.Resources.LanroLin5.VNCClient.Enums;
namespace VisuNetCC4.ProfileDialogs.VNC.v13
{
    /// <summary>
    /// Editor for one VNC profile. Each [XmlSetting] property holds one value of the profile. The
    /// members without the attribute (VNC, the *Changed flags, ShowPasswordTextEdit) only carry
    /// dialog state.
    /// </summary>
    [System.ComponentModel.DataAnnotations.MetadataType(typeof(EditVncProfileViewModelMetaData))]
    public class EditVncProfileViewModel13 : EditProfileBaseViewModel
    {
        #region Properties

        [XmlSetting]
        public virtual bool BlockClose { get; set; }

        [XmlSetting]
        public virtual string RemoteServer { get; set; }

        [XmlSetting]
        public virtual int RemotePort { get; set; }

        [XmlSetting(XmlSettingsOptions.Encrypted)]
        public virtual string UserPassword { get; set; }

        /// <summary>
        /// Goes with UserPassword but has no [XmlSetting], so the settings mechanism does not cover
        /// it.
        /// </summary>
        public virtual bool PasswordChanged { get; set; }

        /// <summary>
        /// VNC has no storage of its own. It is always the negation of WindowsNTLM, so exactly one
        /// of the two is true. Setting it runs the WindowsNTLM setter, which raises the change for
        /// both.
        /// </summary>
        public virtual bool VNC { get { return !WindowsNTLM; } set { WindowsNTLM = !value; } }

        private bool _windowsNtlm;

        [XmlSetting]
        public virtual bool WindowsNTLM
        {
            get => _windowsNtlm;
            set
            {
                // The equality check stops VNC and ShowPasswordTextEdit from being announced again
                // when nothing changed. For example, assigning VNC = true while it is already true
                // raises nothing.
                if (value != _windowsNtlm)
                {
                    // The field is stored first and its dependents are raised after it, so
                    // listeners for VNC and ShowPasswordTextEdit already see the new value.
                    SetProperty(ref _windowsNtlm, value, nameof(WindowsNTLM));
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

        /// <summary>
        /// True only for VNC authentication with PasswordRequired set; WindowsNTLM = true hides it
        /// whatever PasswordRequired holds. There is no backing field, so every input must raise
        /// this name: WindowsNTLM does it in its setter, PasswordRequired through
        /// OnPropertyChanged.
        /// </summary>
        public bool ShowPasswordTextEdit => VNC && PasswordRequired;
        #endregion

        public EditVncProfileViewModel13(ProfileItem profile, Models.XmlRMDevice device)
            : base(profile, device)
        {
            // Load runs before the handler is attached, so values assigned while loading never
            // pass through OnPropertyChanged.
            Load();
            PropertyChanged += OnPropertyChanged;
        }

        public override string this[string columnName]
        {
            get
            {
                // The base message comes first. The rules below may replace it but never combine
                // with it.
                var error = base[columnName];

                switch (columnName)
                {
                    case nameof(RemotePort):
                        // Ports below 1 fail, so 0 or -1 gives PortMustBePositiveInteger. Any int
                        // from 1 up passes this check.
                        if (RemotePort < 1)
                            error = Strings.PortMustBePositiveInteger_ErrorMessage;
                        break;

                }

                return error;
            }
        }

        /// <summary>
        /// Forwards PasswordRequired changes to ShowPasswordTextEdit. This works only if
        /// PasswordRequired raises PropertyChanged itself, because its auto-property has no code
        /// here to do so.
        /// </summary>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(PasswordRequired):
                    RaisePropertyChanged(nameof(ShowPasswordTextEdit));
                    break;
            }
        }

        public class EditVncProfileViewModelMetaData : IMetadataProvider<EditVncProfileViewModel13>
        {
            public void BuildMetadata(MetadataBuilder<EditVncProfileViewModel13> builder)
            {
            }
        }
    }

    /// <summary>
    /// Each converter differs only in its enum type and Prefix, and all of them read the Enums
    /// resource manager through the alias r.
    /// </summary>
    class VncScreenStretchRenderingQualityEnumConverter : EnumLocalizerTypeConverterBase<VncScreenStretchRenderingQualityEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => r.ResourceManager;

        /// <summary>
        /// Prefix is a literal, not nameof, so renaming an enum type leaves it unchanged.
        /// </summary>
        protected override string Prefix => "ScreenStretchRenderingQuality";
    }
    class VncColorDepthEnumConverter : EnumLocalizerTypeConverterBase<VncColorDepthEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => r.ResourceManager;

        protected override string Prefix => "ColorDepth";
    }
    class VncConnectionProxyTypeEnumConverter : EnumLocalizerTypeConverterBase<VncConnectionProxyTypeEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => r.ResourceManager;

        protected override string Prefix => "ConnectionProxyType";
    }
    class VncCursorModeEnumConverter : EnumLocalizerTypeConverterBase<VncCursorModeEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => r.ResourceManager;

        protected override string Prefix => "CursorMode";
    }
    class VncCursorTrackingModeEnumConverter : EnumLocalizerTypeConverterBase<VncCursorTrackingModeEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => r.ResourceManager;

        protected override string Prefix => "CursorTrackingMode";
    }
    class VncEncodingEnumConverter : EnumLocalizerTypeConverterBase<VncEncodingEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => r.ResourceManager;

        /// <summary>
        /// The prefix is VNCEncoding, not the type name VncEncodingEnum.
        /// </summary>
        protected override string Prefix => "VNCEncoding";
    }
    class VncEncryptionPluginTypeEnumConverter : EnumLocalizerTypeConverterBase<VncEncryptionPluginTypeEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => r.ResourceManager;

        protected override string Prefix => "EncryptionPluginType";
    }
    class VncScreenStretchModeEnumConverter : EnumLocalizerTypeConverterBase<VncScreenStretchModeEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => r.ResourceManager;

        protected override string Prefix => "ScreenStretchMode";
    }
}
