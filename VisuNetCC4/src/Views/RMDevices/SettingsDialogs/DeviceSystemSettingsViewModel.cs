/*
 * Backs the settings dialog for one XmlRMDevice. It holds the device's setting data contracts and
 * exposes them to the view through change-notifying properties. Several properties write edits
 * straight back into those contracts: the global-settings flags, the secure tunnel certificate
 * choice, the theme selections, the encrypted passwords and the PrevisPin hash. Instances come
 * from Create so DevExpress POCO can build its proxy. OnViewLoaded masks stored secrets, fills the
 * theme lists and subscribes to license changes, and OnViewUnloaded undoes the subscription.
 * Validation runs through IDataErrorInfo into IsError, and PartialRefreshAsync merges newly
 * reported displays and certificates into the existing lists.
 */
namespace VisuNetCC4.Views.RMDevices.SettingsDialogs
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using System.Windows.Forms.VisualStyles;
    using System.Windows.Input;
    using System.Windows.Threading;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.DataAnnotations;
    using DevExpress.Mvvm.POCO;
    using VisuNetCC4.CommunicationServices;
    using VisuNetCC4.Commands.RMDevice;
    using VisuNetCC4.Controls;
    using VisuNetCC4.Infrastructure;
    using VisuNetCC4.Models;
    using VisuNetCC4.Models.ServiceVersioning;
    using VisuNetCC4.Resources.LanroLin5;
    using VisuNetCC4.Shared.Helper;
    using VisuNetCC4.Shared.Services;
    using VisuNetCC4.Views.RMDevices.DataTypes;
    using VisuNetServiceContracts;
    using VisuNetServiceContracts.DataContracts;
    using VisuNetServiceContracts.DataTypes;
    using System.Diagnostics;
    using System.Text.RegularExpressions;

    [POCOViewModel]
    public class DeviceSystemSettingsViewModel : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Shown in place of a stored secret. The password setters and SetAndValidatePrevisPin
        /// ignore this exact text, so a field left untouched keeps the stored value instead of
        /// overwriting it.
        /// </summary>
        public const string PASSWORD_PLACEHOLDER = "(XXXXX)";
        private string _computerName;
        private string _computerDescription;
        private string _primaryDnsSuffix;
        /// <summary>
        /// Holds the PIN text as typed, or the placeholder. Only its hash reaches
        /// GlobalSettingsData, written by SetAndValidatePrevisPin during validation.
        /// </summary>
        private string _previsPin;
        // Global Settings
        private GlobalSettingsDataContract _globalSettingsData;

        // Desktop Sharing
        private bool _isDesktopSharingEnabled;
        /// <summary>
        /// Index of the display chosen for sharing. When no listed display has this index,
        /// DesktopSharingShareDisplayInternal reports a "Share all displays" entry with index 0.
        /// </summary>
        private int _desktopSharingShareDisplay;
        /// <summary>
        /// Written by the DesktopSharingShareDisplayInternal setter only; its getter ignores this
        /// field and looks the display up by DesktopSharingShareDisplay instead.
        /// </summary>
        private Display _desktopSharingShareDisplayInternal;
        /// <summary>
        /// Created lazily by the AvailableDisplaysInternal getter and filled with copies of the
        /// entries in AvailableDisplays.
        /// </summary>
        private ObservableCollection<Display> _availableDisplaysInternal;
        private bool _desktopSharingPasswordChanged;
        private bool _desktopSharingPasswordIsEnabled;

        // Secure Tunnel
        private SecureTunnelServerDataContract _secureTunnelServerData;
        /// <summary>
        /// Seeded from SecureTunnelServerData.CertificateList on the first read of
        /// SecureTunnelCertificateList. RefreshSecureTunnelCertificateList later appends to it in
        /// place.
        /// </summary>
        private ObservableCollection<CertificateListItem> _secureTunnelCertificateList;
        /// <summary>
        /// Caches the selected certificate once the getter has found a match for the contract's
        /// thumbprint.
        /// </summary>
        private CertificateListItem _selectedSecureTunnelCertificateListItem;

        /// <summary>
        /// Built once in the constructor around OpenAddLicenseExecute and exposed as
        /// OpenAddLicenseCommand.
        /// </summary>
        private readonly DelegateCommand _openAddLicenseCommand;

        // License tab
        public virtual ObservableCollection<string> Licenses { get; set; } = new ObservableCollection<string>();

        public virtual ObservableCollection<string> AvailableLanguages { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// Protected so instances come from Create. Fills the proxy, mouse, keyboard, security,
        /// VisuNetCC and global contracts with empty instances so getters have objects before real
        /// data is assigned. SecureTunnelServerData and ThemeData are left null. rmDevice and its
        /// OfflineData must be non-null, because SetCompatibilityFlags reads them.
        /// </summary>
        protected DeviceSystemSettingsViewModel(IDialogService dialogService, XmlRMDevice rmDevice)
        {
            this.DialogService = dialogService;
            this.XmlRMDevice = rmDevice;
            this._proxySettingsData = new ProxySettingsDataContract();
            this._mouseSettingsData = new MouseSettingsDataContracts();
            this._keyboardSettingsData = new KeyboardSettingsDataContract();
            this._securitySettingsData = new SecuritySettingsDataContract();
            this._visunetCcSettingsData = new VisunetCCSettingsDataContract();
            // A one-element array whose only slot is null until NetworkAdapterInfo is replaced.
            this._networkAdapterInfo = new NetworkAdapterInformationViewModel[1];
            this._globalSettingsData = new GlobalSettingsDataContract();
            this._securitySettingsData = new SecuritySettingsDataContract();
            this._openAddLicenseCommand = new DelegateCommand(this.OpenAddLicenseExecute, true);
            this._isError = false;

            // The password setters ignore null, so these lines leave the backing fields and
            // SecuritySettingsData unchanged.
            AdministratorPassword = null;
            EngineerPassword = null;

            // Must run after XmlRMDevice is assigned, since every flag is read from
            // XmlRMDevice.OfflineData.Capabilities.
            this.SetCompatibilityFlags();
        }

        /// <summary>
        /// ViewModelSource.Create builds a generated subclass that adds change notification to
        /// virtual auto-properties such as Licenses and creates commands for [Command] methods.
        /// Calling the constructor directly would lose both.
        /// </summary>
        public static DeviceSystemSettingsViewModel Create(IDialogService dialogService, XmlRMDevice rmDevice)
        {
            return ViewModelSource.Create(() => new DeviceSystemSettingsViewModel(dialogService, rmDevice));
        }

        #region Settings Data

        /// <summary>
        /// Replacing a contract raises PropertyChanged for the whole property. Edits made to fields
        /// inside a contract are not announced through these properties.
        /// </summary>
        public MouseSettingsDataContracts MouseSettingsData
        {
            get => _mouseSettingsData;
            set => this.SetProperty(ref _mouseSettingsData, value, () => this.MouseSettingsData);
        }

        public KeyboardSettingsDataContract KeyboardSettingsData
        {
            get => _keyboardSettingsData;
            set => this.SetProperty(ref _keyboardSettingsData, value, () => this.KeyboardSettingsData);
        }

        public ProxySettingsDataContract ProxySettingsData
        {
            get => _proxySettingsData;
            set => this.SetProperty(ref _proxySettingsData, value, () => this.ProxySettingsData);
        }

        public SecuritySettingsDataContract SecuritySettingsData
        {
            get => _securitySettingsData;
            set => this.SetProperty(ref _securitySettingsData, value, () => this.SecuritySettingsData);
        }

        public VisunetCCSettingsDataContract VisunetCCSettingsData
        {
            get => _visunetCcSettingsData;
            set => this.SetProperty(ref _visunetCcSettingsData, value, () => this.VisunetCCSettingsData);
        }

        #endregion

        #region Network Settings

        private NetworkAdapterInformationViewModel[] _networkAdapterInfo;

        /// <summary>
        /// Replaced as a whole array; changes to individual adapters are not announced through this
        /// property.
        /// </summary>
        public NetworkAdapterInformationViewModel[] NetworkAdapterInfo
        {
            get => _networkAdapterInfo;
            set => this.SetProperty(ref _networkAdapterInfo, value, () => this.NetworkAdapterInfo);
        }

        #endregion

        #region Computer Settings

        public string ComputerName
        {
            get => _computerName;
            set => this.SetProperty(ref _computerName, value, () => this.ComputerName);
        }

        public string ComputerDescription
        {
            get => _computerDescription;
            set => this.SetProperty(ref _computerDescription, value, () => this.ComputerDescription);
        }

        public string PrimaryDnsSuffix
        {
            get => _primaryDnsSuffix;
            set => this.SetProperty(ref _primaryDnsSuffix, value, () => this.PrimaryDnsSuffix);
        }

        /// <summary>
        /// Read from the device's offline data on every access. IsProLicense parses it, and
        /// OpenAddLicenseExecute passes it on.
        /// </summary>
        public string ShellVersion => this.XmlRMDevice.OfflineData.LastShellVersion;
        public string PrevisPin
        {
            get => _previsPin;
            set => this.SetProperty(ref _previsPin, value, () => this.PrevisPin);
        }

        /// <summary>
        /// Recomputed on each read by testing every key with IsProLicense; an empty Licenses list
        /// gives false. While the view is loaded, LicensesOnCollectionChanged tells bindings to
        /// re-read it.
        /// </summary>
        public bool IsProLicenseInstalled
        {
            get { return Licenses.Any(this.IsProLicense); }
        }

        public IDialogService DialogService { get; }

        #endregion

        #region Desktop Sharing

        /// <summary>
        /// A plain list with no change events of its own. RefreshDisplays appends to it and raises
        /// PropertyChanged, and AvailableDisplaysInternal mirrors it.
        /// </summary>
        public List<Display> AvailableDisplays { get; set; }

        public ObservableCollection<Display> AvailableDisplaysInternal
        {
            get
            {
                // Rebuilds when the collection was never created, or when it is empty while
                // AvailableDisplays is set. For example, a first read with AvailableDisplays null
                // returns an empty collection. After two displays are assigned, the next read
                // replaces it with a new collection holding copies of both.
                if (_availableDisplaysInternal == null || (AvailableDisplays != null && _availableDisplaysInternal.Count == 0))
                {
                    _availableDisplaysInternal = new ObservableCollection<Display>();
                    if (AvailableDisplays != null)
                    {
                        // RefreshInternalDisplays raises PropertyChanged for this same property
                        // from inside the getter.
                        this.RefreshInternalDisplays();
                    }
                }

                return _availableDisplaysInternal;
            }
        }

        public GlobalSettingsDataContract GlobalSettingsData
        {
            get => _globalSettingsData;
            set => this.SetProperty(ref _globalSettingsData, value, () => this.GlobalSettingsData);
        }
        /// <summary>
        /// A null stored value reads as false. When ShowHideAppsSettings is false, any write stores
        /// null instead of the choice, so the option stays unset for devices without support. These
        /// setters raise no PropertyChanged.
        /// </summary>
        public bool HideSystemToolsFromOperator
        {
            get => GlobalSettingsData.HideSystemToolsFromOperator.GetValueOrDefault();
            set => GlobalSettingsData.HideSystemToolsFromOperator = ShowHideAppsSettings ? value : new bool?();
        }
        public bool HideIpAddressFromAboutTile
        {
            get => GlobalSettingsData.HideIpAddressFromAboutTile.GetValueOrDefault();
            set => GlobalSettingsData.HideIpAddressFromAboutTile = ShowHideAppsSettings ? value : new bool?();
        }
        public bool HideWedgeAppFromOperator
        {
            get => GlobalSettingsData.HideWedgeAppFromOperator.GetValueOrDefault();
            set => GlobalSettingsData.HideWedgeAppFromOperator = ShowHideAppsSettings ? value : new bool?();
        }
        /// <summary>
        /// Same pattern as the hide options, but gated by ShowTabTipAsOSKSettings.
        /// </summary>
        public bool UseTabTipAsOsk
        {
            get => GlobalSettingsData.UseTabTipAsOsk.GetValueOrDefault();
            set => GlobalSettingsData.UseTabTipAsOsk = ShowTabTipAsOSKSettings ? value : new bool?();
        }
        public bool IsDesktopSharingEnabled
        {
            get => _isDesktopSharingEnabled;
            set => this.SetProperty(ref _isDesktopSharingEnabled, value, () => this.IsDesktopSharingEnabled);
        }

        public int DesktopSharingShareDisplay
        {
            get => _desktopSharingShareDisplay;
            set => this.SetProperty(ref _desktopSharingShareDisplay, value, () => this.DesktopSharingShareDisplay);
        }

        public Display DesktopSharingShareDisplayInternal
        {
            get
            {
                // Looks the display up by index on every read. When nothing matches, a new "Share
                // all displays" object with index 0 is returned; it is not part of
                // AvailableDisplaysInternal and is a fresh instance on each read.
                var display = AvailableDisplaysInternal.FirstOrDefault(d => d.Index == this.DesktopSharingShareDisplay);
                if (display == null)
                {
                    display = new Display();
                    display.DisplayName = "Share all displays";
                    display.Index = 0;
                }

                return display;
            }
            set
            {
                // Ignores null, so a cleared selector keeps the previous choice. Otherwise the
                // index is stored first, because that index is what the getter reads back.
                if (value != null)
                {
                    this.DesktopSharingShareDisplay = value.Index;
                    this.SetProperty(ref _desktopSharingShareDisplayInternal, value, () => this.DesktopSharingShareDisplayInternal);
                }
            }
        }

        /// <summary>
        /// Stored form of the desktop sharing password, starting as an empty array.
        /// DesktopSharingPassword converts to and from it on every access.
        /// </summary>
        public byte[] DesktopSharingPasswordEncrypted { get; set; } = new byte[0];

        /// <summary>
        /// The getter runs AesEncryption.DecryptStringFromBytes on each read and the setter runs
        /// EncryptStringToBytes, so no plain-text copy is kept in a field. The setter always raises
        /// PropertyChanged, even when the value is unchanged.
        /// </summary>
        public string DesktopSharingPassword
        {
            get { return AesEncryption.DecryptStringFromBytes(this.DesktopSharingPasswordEncrypted); }
            set
            {
                this.DesktopSharingPasswordEncrypted = AesEncryption.EncryptStringToBytes(value);
                this.RaisePropertyChanged(() => this.DesktopSharingPassword);
            }
        }

        public bool DesktopSharingPasswordChanged
        {
            get => _desktopSharingPasswordChanged;
            set => this.SetProperty(ref _desktopSharingPasswordChanged, value, () => this.DesktopSharingPasswordChanged);
        }
        public bool DesktopSharingPasswordIsEnabled
        {
            get => _desktopSharingPasswordIsEnabled;
            set => this.SetProperty(ref _desktopSharingPasswordIsEnabled, value, () => this.DesktopSharingPasswordIsEnabled);
        }

        /// <summary>
        /// Reloads the password from VncClientControl.Password and clears the changed flag. The
        /// final call raises both notifications again, so bindings refresh even when neither value
        /// differed.
        /// </summary>
        public void DesktopSharingResetPassword()
        {
            this.DesktopSharingPassword = AesEncryption.DecryptStringFromBytes(VncClientControl.Password);
            this.DesktopSharingPasswordChanged = false;
            this.RaisePropertiesChanged(() => this.DesktopSharingPassword, () => this.DesktopSharingPasswordChanged);
        }

        #endregion

        #region Secure Tunnel
        /// <summary>
        /// Stays null until assigned, and the secure tunnel properties below read it. It must
        /// therefore be set before the view binds them.
        /// </summary>
        public SecureTunnelServerDataContract SecureTunnelServerData
        {
            get => _secureTunnelServerData;
            set => this.SetProperty(ref _secureTunnelServerData, value, () => this.SecureTunnelServerData);
        }
        /// <summary>
        /// Writes straight into the contract. It also notifies
        /// SecureTunnelCertificateListIsEnabled, which depends on this flag.
        /// </summary>
        public bool SecureTunnelServiceEnabled
        {
            get => SecureTunnelServerData.SecureTunnelServiceEnabled;
            set
            {
                SecureTunnelServerData.SecureTunnelServiceEnabled = value;
                this.RaisePropertiesChanged(() => SecureTunnelServiceEnabled,
                                            () => SecureTunnelCertificateListIsEnabled);
            }
        }
        public bool SecureTunnelUseDefaultCertificate
        {
            // Reads true whenever CertificatePath is not empty, whatever path it holds; a null
            // path also reads true. Setting true copies DefaultCertificatePath in, and setting
            // false clears the path to empty. An empty path, together with an enabled service,
            // enables the certificate list.
            get => !string.Equals(SecureTunnelServerData.CertificatePath, string.Empty, StringComparison.OrdinalIgnoreCase);
            set
            {
                if (value)
                {
                    SecureTunnelServerData.CertificatePath = SecureTunnelServerData.DefaultCertificatePath;
                }
                else
                {
                    SecureTunnelServerData.CertificatePath = string.Empty;
                }

                this.RaisePropertiesChanged(() => SecureTunnelUseDefaultCertificate,
                                            () => SecureTunnelCertificateListIsEnabled);
            }
        }
        public ObservableCollection<CertificateListItem> SecureTunnelCertificateList
        {
            get
            {
                // Filled once from the contract's list. Later reads return the same collection,
                // even if SecureTunnelServerData is replaced afterwards.
                if (_secureTunnelCertificateList == null)
                {
                    _secureTunnelCertificateList = new ObservableCollection<CertificateListItem>();
                    foreach (var certificateListItem in this.SecureTunnelServerData.CertificateList)
                    {
                        _secureTunnelCertificateList.Add(certificateListItem);
                    }

                }
                return _secureTunnelCertificateList;
            }
            set => this.SetProperty(ref _secureTunnelCertificateList, value, () => this.SecureTunnelCertificateList);
        }
        public CertificateListItem SelectedSecureTunnelCertificateListItem
        {
            get
            {
                // Scans for the item whose thumbprint equals the contract's CertificateThumbprint,
                // ignoring case; with several matches the last one wins. While nothing matches,
                // each read scans again. Only the thumbprint is compared here, while the setter
                // also compares the store location and name.
                if (_selectedSecureTunnelCertificateListItem == null)
                {
                    foreach (var listItem in this.SecureTunnelCertificateList)
                    {
                        if (string.Equals(listItem.Thumbprint, SecureTunnelServerData.CertificateThumbprint, StringComparison.OrdinalIgnoreCase))
                        {
                            _selectedSecureTunnelCertificateListItem = listItem;
                        }
                    }
                }

                return _selectedSecureTunnelCertificateListItem;
            }
            set
            {
                // value must be non-null, since its Thumbprint is read first. The contract is
                // updated only when thumbprint, store location or store name differs, and the item
                // is then stored as the selection.
                if (!string.Equals(value.Thumbprint, SecureTunnelServerData.CertificateThumbprint, StringComparison.OrdinalIgnoreCase) ||
                    value.StoreLocation != SecureTunnelServerData.CertificateStoreLocation ||
                    value.StoreName != SecureTunnelServerData.CertificateStoreName)
                {
                    SecureTunnelServerData.CertificateThumbprint = value.Thumbprint;
                    SecureTunnelServerData.CertificateStoreLocation = value.StoreLocation;
                    SecureTunnelServerData.CertificateStoreName = value.StoreName;
                }

                this.SetProperty(ref _selectedSecureTunnelCertificateListItem, value, () => this.SelectedSecureTunnelCertificateListItem);
            }
        }
        /// <summary>
        /// True only when the service is on and CertificatePath is empty, which means a custom
        /// certificate from the list is in use.
        /// </summary>
        public bool SecureTunnelCertificateListIsEnabled => SecureTunnelServerData.SecureTunnelServiceEnabled &&
                                                            !SecureTunnelUseDefaultCertificate;

        #endregion

        #region Themes
        /// <summary>
        /// May stay null; PopulateThemeLists and both selection setters check for this.
        /// </summary>
        public ThemeDataContract ThemeData { get; internal set; }

        public ObservableCollection<IImageItem> AvailableWallpapers { get; set; } = new ObservableCollection<IImageItem>();
        public ObservableCollection<IImageItem> AvailableLogos { get; set; } = new ObservableCollection<IImageItem>();

        private IImageItem selectedWallpaper;
        public IImageItem SelectedWallpaper
        {
            get { return selectedWallpaper; }
            set
            {
                // The chosen item's FileName is copied into ThemeData before the selection is
                // stored. value must be non-null whenever ThemeData is set.
                if (ThemeData != null)
                {
                    ThemeData.SelectedWallpaper = value.FileName;
                }

                this.SetProperty(ref selectedWallpaper, value, () => this.SelectedWallpaper);
            }
        }

        private IImageItem selectedLogo;
        public IImageItem SelectedLogo
        {
            get { return selectedLogo; }
            set
            {
                // Same write-through as SelectedWallpaper, targeting ThemeData.SelectedLogo.
                if (ThemeData != null)
                {
                    ThemeData.SelectedLogo = value.FileName;
                }

                this.SetProperty(ref selectedLogo, value, () => this.SelectedLogo);
            }
        }
        #endregion

        #region Security
        private bool administratorPasswordIsChanged = false;
        public string AdministratorPassword
        {
            get => administratorPassword;
            set
            {
                // Null and the placeholder are skipped, so the placeholder shown by OnViewLoaded
                // never replaces the stored secret. Any other value, including an empty string, is
                // encrypted, Base64-encoded and stored in SecuritySettingsData, while the field
                // keeps the plain text for the binding. AdministratorPasswordIsChanged is not
                // touched here.
                if (value != null && value != PASSWORD_PLACEHOLDER)
                {
                    SecuritySettingsData.AdministratorPassword = Convert.ToBase64String(AesEncryption.EncryptStringToBytes(value));
                    this.SetProperty<string>(ref administratorPassword, value, nameof(AdministratorPassword));
                }
            }
        }

        /// <summary>
        /// OnViewLoaded resets this to false after putting the placeholder in place.
        /// </summary>
        public bool AdministratorPasswordIsChanged
        {
            get => administratorPasswordIsChanged;
            set { this.SetProperty<bool>(ref administratorPasswordIsChanged, value, nameof(AdministratorPasswordIsChanged)); }
        }

        private bool engineerPasswordIsChanged = false;
        public string EngineerPassword
        {
            get => engineerPassword;
            set
            {
                // Same filtering and storage as AdministratorPassword, targeting
                // SecuritySettingsData.EngineerPassword.
                if (value != null && value != PASSWORD_PLACEHOLDER)
                {
                    SecuritySettingsData.EngineerPassword = Convert.ToBase64String(AesEncryption.EncryptStringToBytes(value));
                    this.SetProperty(ref engineerPassword, value, nameof(EngineerPassword));
                }
            }
        }

        public bool EngineerPasswordIsChanged
        {
            get => engineerPasswordIsChanged; set { this.SetProperty<bool>(ref engineerPasswordIsChanged, value, nameof(EngineerPasswordIsChanged)); }
        }

        private bool factoryResetPasswordIsChanged = false;

        /// <summary>
        /// Filters null and the placeholder like the other passwords. The plain text is only kept
        /// in the field and is not written into SecuritySettingsData here.
        /// </summary>
        public string FactoryResetPasswordPlain
        {
            get => factoryResetPasswordPlain;
            set
            {
                if (value != null && value != PASSWORD_PLACEHOLDER)
                {
                    this.SetProperty(ref factoryResetPasswordPlain, value, nameof(FactoryResetPasswordPlain));
                }
            }
        }

        public bool FactoryResetPasswordIsChanged
        {
            get => factoryResetPasswordIsChanged;
            set => this.SetProperty(ref factoryResetPasswordIsChanged, value, nameof(FactoryResetPasswordIsChanged));
        }
        #endregion

        #region Compatibility Flags
        /// <summary>
        /// Each flag is set once during construction by SetCompatibilityFlags. As plain
        /// auto-properties, later changes to them raise no PropertyChanged.
        /// </summary>
        public bool ShowShowVolumnMixerSetting { get; protected set; }
        public bool ShowOskButtonOpenAtStartupSettting { get; protected set; }
        public bool ShowVisuNetCcMaxClockSkew { get; protected set; }
        /// <summary>
        /// The true initializer is overwritten by SetCompatibilityFlags in the constructor.
        /// </summary>
        public bool ShowPrevisPinSetting { get; protected set; } = true;
        public bool ShowSecureTunnel { get; protected set; }
        public bool ShowDesktopSharingPassword { get; protected set; }
        public bool ShowNetworkSettings { get; protected set; }
        public bool ShowFactoryResetPassword { get; protected set; }
        public bool ShowAutoLogoutSetting { get; protected set; }
        public bool ShowHideAppsSettings { get; protected set; }
        public bool ShowTabTipAsOSKSettings { get; protected set; }
        public bool ShowQuickMenuSettings { get; protected set; }
        public bool ShowWallpaperLogoSettings { get; protected set; }
        #endregion

        public XmlRMDevice XmlRMDevice { get; private set; }

        /// <summary>
        /// Recomputed from _isInvalid by the validation indexer, so a direct write lasts only until
        /// the next column is validated.
        /// </summary>
        public bool IsError
        {
            get => _isError;
            set => this.SetProperty(ref this._isError, value, () => this.IsError);
        }

        public ICommand OpenAddLicenseCommand => _openAddLicenseCommand;

        /// <summary>
        /// Validation
        /// </summary>
        protected readonly Dictionary<string, bool> _isInvalid = new Dictionary<string, bool>();

        //Proxy Settings
        private ProxySettingsDataContract _proxySettingsData;
        private MouseSettingsDataContracts _mouseSettingsData;
        private KeyboardSettingsDataContract _keyboardSettingsData;
        private SecuritySettingsDataContract _securitySettingsData;
        private VisunetCCSettingsDataContract _visunetCcSettingsData;
        private bool _isError;
        private string engineerPassword;
        private string administratorPassword;
        private string factoryResetPasswordPlain;

        /// <summary>
        /// The object-level error is always empty; all validation happens per property in the
        /// indexer.
        /// </summary>
        public string Error => string.Empty;
        public string this[string columnName]
        {
            // Called per bound property. Only ComputerName and PrevisPin have rules, and any other
            // name records false. An empty message counts as valid, because errorMessages stays
            // null unless non-empty text came back. For example, ComputerName "A" yields the
            // too-short text, and _isInvalid["ComputerName"] and IsError become true. IsError
            // clears only when a later check passes and no other column is still invalid.
            get
            {
                Log.Debug(this, $"Validate {columnName}");
                string errorMessages = null;
                if (columnName == nameof(ComputerName))
                {
                    var errorMessage = ValidateComputerName();
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        errorMessages = errorMessage;
                    }
                }
                else if (columnName == nameof(PrevisPin))
                {
                    // Validating has a side effect: a valid PIN is hashed into
                    // GlobalSettingsData.PrevisPinHash at this point.
                    var errorMessage = SetAndValidatePrevisPin();
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        errorMessages = errorMessage;
                    }
                }

                // Each column's result is kept separately in _isInvalid. IsError holds while any
                // column is invalid.
                _isInvalid[columnName] = (errorMessages != null);

                IsError = _isInvalid.Values.Any(invalid => invalid);
                return errorMessages;
            }
        }

        public void OnViewLoaded()
        {
            // Masks each stored secret with PASSWORD_PLACEHOLDER so the view shows that a value
            // exists without revealing it. PrevisPin goes through its setter;
            // SetAndValidatePrevisPin skips the placeholder, so the stored hash stays.
            Log.Debug(this, $"OnViewLoaded()");

            if (!string.IsNullOrEmpty(this.GlobalSettingsData.PrevisPinHash))
            {
                this.PrevisPin = PASSWORD_PLACEHOLDER;
            }

            if (!string.IsNullOrEmpty(this.SecuritySettingsData.EngineerPassword))
            {
                // Written to the field directly because the EngineerPassword setter ignores the
                // placeholder. The explicit notification that follows replaces the one the setter
                // would raise.
                this.engineerPassword = PASSWORD_PLACEHOLDER;
                this.EngineerPasswordIsChanged = false;
                this.RaisePropertyChanged(() => this.EngineerPassword);
            }

            if (!string.IsNullOrEmpty(this.SecuritySettingsData.AdministratorPassword))
            {
                // Written directly for the same reason as the engineer password.
                this.administratorPassword = PASSWORD_PLACEHOLDER;
                this.AdministratorPasswordIsChanged = false;
                this.RaisePropertyChanged(() => this.AdministratorPassword);
            }

            if (!string.IsNullOrEmpty(this.SecuritySettingsData.FactoryResetPassword))
            {
                // Written directly for the same reason as the engineer password.
                this.factoryResetPasswordPlain = PASSWORD_PLACEHOLDER;
                this.FactoryResetPasswordIsChanged = false;
                this.RaisePropertyChanged(() => this.FactoryResetPasswordPlain);
            }

            // ThemeData has to be assigned by now for the device's images to appear; otherwise
            // only the default entries are listed.
            this.PopulateThemeLists();

            // Paired with the removal in OnViewUnloaded. A second load without an unload would
            // register the handler twice.
            Licenses.CollectionChanged += this.LicensesOnCollectionChanged;
        }

        public void OnViewUnloaded()
        {
            Log.Debug(this, $"OnViewUnloaded()");

            Licenses.CollectionChanged -= this.LicensesOnCollectionChanged;
        }

        /// <summary>
        /// Each list starts with an ImageItemDefault followed by one ImageItemFile per name in
        /// ThemeData. The selection is the item whose FileName matches ThemeData's stored name, or
        /// the default entry. Setting the selections writes those names back into ThemeData.
        /// </summary>
        private void PopulateThemeLists()
        {
            Log.Debug(this, "Populate Wallpapers and Logo Lists");
            try
            {
                AvailableWallpapers.Clear();
                var defaultWallpaper = new ImageItemDefault();
                AvailableWallpapers.Add(defaultWallpaper);
                ThemeData?.AvailableWallpapers?.ForEach(x => AvailableWallpapers.Add(new ImageItemFile(x)));

                AvailableLogos.Clear();
                var defaultLogo = new ImageItemDefault();
                AvailableLogos.Add(defaultLogo);
                ThemeData?.AvailableLogos?.ForEach(x => AvailableLogos.Add(new ImageItemFile(x)));

                // For example, with files a.png and b.png and a stored name of "b.png", the b.png
                // item is selected. A stored name absent from the list, or a null ThemeData,
                // selects defaultWallpaper.
                SelectedWallpaper = AvailableWallpapers.FirstOrDefault(x => string.Equals(x.FileName, ThemeData?.SelectedWallpaper)) ?? defaultWallpaper;
                SelectedLogo = AvailableLogos.FirstOrDefault(x => string.Equals(x.FileName, ThemeData?.SelectedLogo)) ?? defaultLogo;
            }
            catch (Exception ex)
            {
                Log.Error(this, "Could not populate image list", ex);
                // On failure both lists are replaced by new empty collections. The notification
                // below covers both paths, since these auto-properties raise nothing by
                // themselves.
                AvailableWallpapers = new ObservableCollection<IImageItem>();
                AvailableLogos = new ObservableCollection<IImageItem>();
            }

            this.RaisePropertiesChanged(
                () => this.AvailableWallpapers,
                () => this.AvailableLogos,
                () => this.SelectedWallpaper,
                () => this.SelectedLogo);
        }

        /// <summary>
        /// Each flag mirrors one capability query on the device's offline data.
        /// </summary>
        private void SetCompatibilityFlags()
        {
            VersionCapabilityTester tester = this.XmlRMDevice.OfflineData.Capabilities;

            this.ShowShowVolumnMixerSetting = tester.SupportsEditingShowVolumeMixerApp();
            // Shown only when the device supports the option and does not support the quick menu,
            // so it is hidden on quick-menu devices.
            this.ShowOskButtonOpenAtStartupSettting = tester.SupportsEditingOskButtonOpenAtStartup() && !tester.SupportsQuickMenu();
            this.ShowVisuNetCcMaxClockSkew = tester.SupportsEditingVisuNetCcMaxClockSkew();
            this.ShowSecureTunnel = tester.SupportSecureTunnelSettings();
            this.ShowDesktopSharingPassword = tester.SupportDesktopSharingPasswordSetting();
            this.ShowNetworkSettings = tester.SupportsEditingNetworkSettings();
            this.ShowPrevisPinSetting = tester.SupportsPrevisPinSetting();
            this.ShowFactoryResetPassword = tester.SupportsFactoryResetPassword();
            this.ShowHideAppsSettings = tester.SupportsHideSystemToolsAndWedge();
            this.ShowTabTipAsOSKSettings = tester.SupportsTabTipAsOSK();
            this.ShowAutoLogoutSetting = tester.SupportsAutoLogout();
            this.ShowQuickMenuSettings = tester.SupportsQuickMenu();
            this.ShowWallpaperLogoSettings = tester.SupportsWallpaperLogo();
        }

        #region Partial Refresh

        /// <summary>
        /// DevExpress POCO pairs this with PartialRefreshAsync by name as its can-execute check.
        /// The refresh command is therefore available only while the device is online.
        /// </summary>
        public bool CanPartialRefreshAsync()
        {
            return this.XmlRMDevice.Status == ConnectionStatus.Online;
        }

        /// <summary>
        /// Fetches fresh offline data and merges only displays and secure tunnel certificates into
        /// the current lists; other settings on screen keep their edits. It returns without change
        /// when no shell information arrives or the conversion yields null. Exceptions are logged
        /// and swallowed.
        /// </summary>
        [Command]
        public async Task PartialRefreshAsync()
        {
            // do not attempt to connect with a null device
            if (this.XmlRMDevice == null)
            {
                return;
            }

            try
            {
                // The service instance is resolved per device through the locator held by the IoC
                // container.
                RmDeviceService service = IoC.Instance.Get<RmDeviceServiceLocator>().GetInstance(this.XmlRMDevice);

                XmlRMDeviceOfflineData newOfflineData = null;
                var refreshedOfflineData = await service.GetXMLRMDeviceOfflineDataAsync();
                if (refreshedOfflineData.ShellInformationData != null)
                {
                    newOfflineData = IoC.Instance.Get<ServiceVersionConverter>().UpdateLanroLinInformationForProject(refreshedOfflineData);
                }
                else
                {
                    return;
                }

                if (newOfflineData == null)
                {
                    return;
                }

                // Order matters: AvailableDisplays is extended first so RefreshInternalDisplays
                // can copy the new entries into the bound collection.
                this.RefreshDisplays(newOfflineData.ShellInformationData.AvailableDisplays);
                this.RefreshInternalDisplays();
                // Uses the _secureTunnelCertificateList field directly, so
                // SecureTunnelCertificateList must have been read before; otherwise this step
                // fails into the catch below.
                this.RefreshSecureTunnelCertificateList(
                    newOfflineData.ShellInformationData.SecureTunnelServerInformation.CertificateList);
            }
            catch (Exception ex)
            {
                Log.Error(this, "Could not partial refresh the offline settings.", ex);
            }
        }

        /// <summary>
        /// Appends displays whose Index is not yet present; existing entries are neither updated
        /// nor removed. For example, current indices 1,2 and new indices 2,3 give 1,2,3.
        /// AvailableDisplays must be non-null.
        /// </summary>
        private void RefreshDisplays(List<Display> availableDisplaysNew)
        {
            foreach (var availableDisplay in availableDisplaysNew)
            {
                var found = false;
                foreach (var display in this.AvailableDisplays)
                {
                    if (availableDisplay.Index == display.Index)
                    {
                        found = true;
                    }
                }

                if (!found)
                {
                    this.AvailableDisplays.Add(availableDisplay);
                }
            }

            this.RaisePropertyChanged(() => this.AvailableDisplays);
        }
        /// <summary>
        /// Copies entries of AvailableDisplays whose Index is missing from
        /// _availableDisplaysInternal, as new Display objects. It uses the field directly, so the
        /// AvailableDisplaysInternal getter must have created it.
        /// </summary>
        private void RefreshInternalDisplays()
        {
            foreach (var availableDisplay in this.AvailableDisplays)
            {
                var found = false;
                foreach (var display in this._availableDisplaysInternal)
                {
                    if (availableDisplay.Index == display.Index)
                    {
                        found = true;
                    }
                }

                if (!found)
                {
                    this._availableDisplaysInternal.Add(new Display() { DisplayName = availableDisplay.DisplayName, Index = availableDisplay.Index });
                }
            }

            this.RaisePropertyChanged(() => this.AvailableDisplaysInternal);
        }
        /// <summary>
        /// A certificate is new only if no existing item matches it on thumbprint (ignoring case),
        /// store location and store name together. The same thumbprint in another store is
        /// therefore added as a separate entry.
        /// </summary>
        private void RefreshSecureTunnelCertificateList(List<CertificateListItem> certificateListNew)
        {
            foreach (var certificateNew in certificateListNew)
            {
                var found = false;
                foreach (var certificate in this._secureTunnelCertificateList)
                {
                    if (string.Equals(certificateNew.Thumbprint, certificate.Thumbprint, StringComparison.OrdinalIgnoreCase) &&
                        certificateNew.StoreLocation == certificate.StoreLocation &&
                        certificateNew.StoreName == certificate.StoreName)
                    {
                        found = true;
                    }
                }

                if (!found)
                {
                    this._secureTunnelCertificateList.Add(certificateNew);
                }
            }

            this.RaisePropertyChanged(() => this.SecureTunnelCertificateList);
        }

        #endregion

        #region Validation

        /// <summary>
        /// Rules run in order and only the first failing one is reported; an empty string means
        /// valid. Length must be 2 to 15 characters. For example, a name that is too long and ends
        /// with '-' gets only the too-long message, unless it also fails the character check, which
        /// runs first.
        /// </summary>
        private string ValidateComputerName()
        {
            var errorMessage = string.Empty;
            if (ComputerName.ContainsInvalidCharactersForComputerName())
            {
                errorMessage = "Computer Name cannot contain the following characters or a space: .\\/:*?\" < >|,~!@#$%^&'(){}_";
            }
            else if (ComputerName.Length < 2)
            {
                errorMessage = "Computer Name is too short (minimum of 2 characters).";
            }
            else if (ComputerName.Length > 15)
            {
                errorMessage = "Computer Name is too long (maximum of 15 characters).";
            }

            else if (ComputerName.ContainsAllNumbers())
            {
                errorMessage = "Computer Name cannot be all numbers.";
            }
            else if (ComputerName.Length > 0 && !char.IsLetterOrDigit(ComputerName[0]))
            {
                errorMessage = "Computer Name first character must be alphabetical or numeric.";
            }
            else if (ComputerName[ComputerName.Length - 1] == '-')
            {
                errorMessage = "Computer Name last character must not be a minus sign (-).";
            }
            else if (ComputerName.IsReservedComputerNameWord())
            {
                errorMessage = "Computer Name is a reserved word.";
            }

            return errorMessage;
        }

        /// <summary>
        /// Accepts only digits, with an empty string matching the pattern, and fewer than 100
        /// characters. A null or placeholder PIN is skipped, keeping the existing hash. A valid
        /// empty PIN clears the hash, and any other valid PIN is hashed with
        /// PasswordHashingService. An invalid PIN returns the localized message and leaves the
        /// previous hash untouched. For example, "1234" stores a hash, while "12a4" returns the
        /// error.
        /// </summary>
        private string SetAndValidatePrevisPin()
        {
            var errorMessage = string.Empty;
            const string pattern = @"^[0-9]*$";
            var regex = new Regex(pattern);
            if (PrevisPin != null && PrevisPin != PASSWORD_PLACEHOLDER)
            {
                if (PrevisPin?.Length >= 100 || !regex.IsMatch(PrevisPin))
                {
                    errorMessage = VisuNetCC4.Resources.LanroLin5.LanroLin.Strings.GeneralSettingsView_PrevisPinInvalid;
                }
                else if (string.IsNullOrWhiteSpace(PrevisPin))
                {
                    GlobalSettingsData.PrevisPinHash = string.Empty;
                }
                else
                {
                    GlobalSettingsData.PrevisPinHash = PasswordHashingService.HashPassword(PrevisPin);
                }
            }

            return errorMessage;
        }

        #endregion
        #region Private Methods

        //Convenience method to handle Linq Expression, to avoid magic strings.
        public static string GetMemberName<TValue>(Expression<Func<TValue>> memberAccess)
        {
            // Handles a plain member access such as () => Prop. Any other body is cast as a binary
            // expression whose left side is the member access, as in () => Prop == x.
            if (memberAccess.Body is MemberExpression)
            {
                return ((MemberExpression)memberAccess.Body).Member.Name;
            }

            return ((MemberExpression)((BinaryExpression)memberAccess.Body).Left).Member.Name;
        }

        private bool IsProLicense(string licenseKey)
        {
            Version shellVersion;
            // Version.TryParse fails on null as well as malformed text such as "abc", so both
            // cases use the fallback below.
            if (!Version.TryParse(this.ShellVersion, out shellVersion))
            {
                // Fallback to a version that will surely not show the Pro features
                shellVersion = new Version(1, 0, 0);
            }

            // The result is a flags value, and a key counts as Pro when it carries SupportsPro for
            // this shell version.
            var licenseInformation = LicenseInformationService.GetLicenseInformation(licenseKey, shellVersion);
            return licenseInformation.HasFlag(LicenseInfoEnum.SupportsPro);
        }

        /// <summary>
        /// Any add, remove or reset in Licenses re-announces IsProLicenseInstalled, whose value is
        /// recomputed on read.
        /// </summary>
        private void LicensesOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.RaisePropertyChanged(() => this.IsProLicenseInstalled);
        }

        private void OpenAddLicenseExecute()
        {
            // Hands the live Licenses collection and the shell version to AddLicenseCommand. Any
            // change it makes to that collection reaches IsProLicenseInstalled through
            // LicensesOnCollectionChanged.
            var addLicenseCommand = new AddLicenseCommand(Licenses, this.ShellVersion);
            addLicenseCommand.Execute();
        }
        #endregion
    }
}
