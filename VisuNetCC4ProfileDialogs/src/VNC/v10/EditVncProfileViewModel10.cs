/*
 * Holds the editable settings of a VNC remote-access profile as bindable properties and checks
 * them for the editing dialog. The constructor runs the inherited Load first and only then
 * attaches its own PropertyChanged handler. WindowsNTLM is the one stored authentication switch:
 * VNC is its inverse, and ShowPasswordTextEdit combines it with PasswordRequired, so a change to
 * either input raises notifications for the derived values. The indexer adds a port check on top
 * of the inherited validation. The converter classes below tie each VNC enum type to a prefix in
 * the Enums resources.
 */
using System.ComponentModel;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.ProfileDialogs.Properties;
using VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum;
using VisuNetCC4.ProfileDialogs.VNC.v13;
using VisuNetCC4.Resources.LanroLin5.VNCClient;
using VisuNetCC4.Shared.Localization;
using VisuNetCC4.Views.RMDevices.DataTypes;


namespace VisuNetCC4.ProfileDialogs.VNC.v10
{
	/// <summary>
	/// Editing view model for one profile item on one device, both handed to the base constructor.
	/// </summary>
	public class EditVncProfileViewModel10 : EditProfileBaseViewModel
	{
		#region Properties

		[XmlSetting]
		public virtual string RemoteServer { get; set; }

		/// <summary>
		/// Only this password carries XmlSettingsOptions.Encrypted; MsPassword and ProxyPassword
		/// use the plain attribute.
		/// </summary>
		[XmlSetting(XmlSettingsOptions.Encrypted)]
		public virtual string UserPassword { get; set; }

		/// <summary>
		/// Has no XmlSetting attribute, unlike the settings around it; the same holds for
		/// MsPasswordChanged and ProxyPasswordChanged.
		/// </summary>
		public virtual bool PasswordChanged { get; set; }

		[XmlSetting]
		public virtual int RemotePort { get; set; }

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
		public virtual VncCursorTrackingModeEnum LocalCursor { get; set; }


		[XmlSetting]
		public virtual bool CopyRect { get; set; }


		[XmlSetting]
		public virtual VncEncodingEnum Encoding { get; set; }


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

		[XmlSetting]
		public virtual VncCursorModeEnum MouseCursorMode { get; set; }


		[XmlSetting]
		public virtual bool DisplayConnectionBar { get; set; }


	    [XmlSetting]
	    public virtual bool ConnectionBarPinned { get; set; }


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

		/// <summary>
		/// Inverse view of WindowsNTLM with no storage of its own: setting VNC to true stores false
		/// in WindowsNTLM, whose setter then raises the VNC notification. Only WindowsNTLM carries
		/// the XmlSetting attribute.
		/// </summary>
		public virtual bool VNC { get { return !WindowsNTLM; } set { WindowsNTLM = !value; } }

		private bool _windowsNtlm;

		[XmlSetting]
		public virtual bool WindowsNTLM
		{
			get { return _windowsNtlm; }
			set
			{
				// Writing the current value again does nothing, so it raises no notifications.
				if (value != _windowsNtlm)
				{
					SetProperty(ref _windowsNtlm, value, nameof(WindowsNTLM));
					// VNC and ShowPasswordTextEdit are computed from _windowsNtlm, so their change
					// events must be raised here once the field holds the new value.
					RaisePropertyChanged(nameof(VNC));
					RaisePropertyChanged(nameof(ShowPasswordTextEdit));
				}
			}
		}

		[XmlSetting]
		public virtual bool EnableMultiMonitor { get; set; }

		/// <summary>
		/// The only setting here marked Optional, with an empty string as the attribute's second
		/// argument.
		/// </summary>
		[XmlSetting(XmlSettingsOptions.Optional, "")]
		public virtual string DisplayScreenDeviceName { get; set; }

		/// <summary>
		/// True only when NTLM is off and a password is required. For example, WindowsNTLM false
		/// with PasswordRequired true gives true, and flipping either one gives false.
		/// </summary>
		public bool ShowPasswordTextEdit => VNC && PasswordRequired;
		#endregion

		public EditVncProfileViewModel10(ProfileItem profile, Models.XmlRMDevice device)
			: base(profile, device)
		{
			// Load runs before OnPropertyChanged is attached, so PasswordRequired notifications
			// raised while loading never reach that handler.
			Load();
			PropertyChanged += OnPropertyChanged;
		}

		/// <summary>
		/// Returns the validation message for one property: it starts from the inherited result and
		/// replaces it for RemotePort when the port is below 1.
		/// </summary>
		public override string this[string columnName]
		{
			get
			{
				var error = base[columnName];

				switch (columnName)
				{
					case nameof(RemotePort):
						// A RemotePort of 0 or -5 swaps in the port error; 5900 leaves whatever
						// the base returned.
						if (RemotePort < 1)
							error = Strings.PortMustBePositiveInteger_ErrorMessage;
						break;
				}

				return error;
			}
		}

		/// <summary>
		/// Keeps ShowPasswordTextEdit in step with PasswordRequired. Its other input, WindowsNTLM,
		/// raises the same notification in its own setter.
		/// </summary>
		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case nameof(PasswordRequired):
					RaisePropertyChanged(nameof(ShowPasswordTextEdit));
					break;
			}
		}
	}

    /// <summary>
    /// Each converter pairs one VNC enum with Enums.ResourceManager and a prefix for
    /// EnumLocalizerTypeConverterBase. These classes are internal to the assembly; the same names
    /// appear in the v12 namespace without clashing.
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
        /// The prefix differs from the enum type name here: VNCEncoding, not VncEncoding.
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
