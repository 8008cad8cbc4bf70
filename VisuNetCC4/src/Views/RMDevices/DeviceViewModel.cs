using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI.Navigation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using LanroLin.FactoryReset.Shared;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.CommunicationServices.Monitoring;
using VisuNetCC4.Commands;
using VisuNetCC4.Dialogs;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Messages;
using VisuNetCC4.Models;
using VisuNetCC4.Models.Messages;
using VisuNetCC4.ProfileDialogs.Services;
using VisuNetCC4.Properties;
using VisuNetCC4.Commands.RMDevice;
using VisuNetCC4.Infrastructure.Extensions;
using VisuNetCC4.Models.Helpers;
using VisuNetCC4.Models.ProfileVersioning;
using VisuNetCC4.Services;
using VisuNetCC4.Views.RMDevices.ActionDialogs;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetCC4.Views.Shadowing;
using VisuNetServiceContracts;
using VisuNetServiceContracts.DataTypes;

namespace VisuNetCC4.Views.RMDevices
{
    /// <summary>
    /// Marked for DevExpress POCO generation. Instances come from Create, which builds the
    /// generated subclass through ViewModelSource, so the virtual properties such as RMDevice,
    /// Screenshot and SelectedProfiles get change notification without hand-written setters.
    /// </summary>
    [POCOViewModel]
    public class DeviceViewModel : NavigationViewModelBase, INavigationAware
    {
        /// <summary>
        /// Holds the commands whose CanExecute is re-evaluated together by RaiseCanExecuteChanged.
        /// A command that is not in this set is not re-queried when DownloadDataRunning, the
        /// connection status or the online data change.
        /// </summary>
        private readonly HashSet<IDelegateCommand> commands;

        /// <summary>
        /// Start and stop are asynchronous commands that take the ProfileItem bound in the view as
        /// their parameter. They await the device call and then request a refresh of this device.
        /// </summary>
        private readonly AsyncCommand<ProfileItem> _startProfileCommand;
        private readonly AsyncCommand<ProfileItem> _stopProfileCommand;
        private readonly DelegateCommand<ProfileItem> _deleteProfileCommand;
        private readonly DelegateCommand<ProfileItem> _editProfileCommand;
        private readonly DelegateCommand _copyProfileCommand;
        private readonly DelegateCommand<ProfileItem> _editAutoConnectInformationCommand;
        private readonly DelegateCommand _pasteProfileCommand;
        private readonly DelegateCommand _addProfileCommand;
        private readonly EditSystemSettingsCommand _editSystemSettingsCommand;
        private readonly DelegateCommand _startSessionShadowingCommand;
        private readonly AsyncCommand<string> _localInputStateChangedCommand;
        private readonly DelegateCommand _showHistoryCommand;
        private readonly DelegateCommand _shutdownSingleDeviceCommand;
        private readonly DelegateCommand _restartSingleDeviceCommand;
        private readonly AsyncCommand _leaveMaintenanceModeCommand;
        private readonly DelegateCommand _downloadSingleDeviceDataCommand;
        private readonly DelegateCommand _uploadSingleSettingsCommand;
        private readonly DelegateCommand _importSslCertificateCommand;
        private readonly AsyncCommand _enterPasswordCommand;
        private readonly DelegateCommand _renameRmCommand;
        private readonly DelegateCommand _openTaskSwitcherCommand;
        private readonly DelegateCommand _deleteDeviceCommand;
        private readonly DelegateCommand _changeHostNameCommand;
        private readonly DelegateCommand _showConnectionRefusedHintCommand;
        private readonly DelegateCommand _cloneDeviceWizardCommand;
        private readonly DelegateCommand _broadcastMessageCommand;

        private readonly DelegateCommand _uploadWizardCommand;

        private readonly DelegateCommand _downloadWizardCommand;
        private readonly DelegateCommand _restartWizardCommand;
        private readonly DelegateCommand _shutdownWizardCommand;

        private readonly DelegateCommand _firmwareUpdateWizardCommand;
        private readonly DelegateCommand _themeWizardCommand;
        private DelegateCommand _convertWizardCommand;
        private readonly DelegateCommand _applyImageWizardCommand;
        private readonly DelegateCommand _captureImageWizardCommand;
        private readonly DelegateCommand _cleanupWizardCommand;
        /// <summary>
        /// Injected through Create. _messenger carries refresh requests out and receives status and
        /// factory-reset notifications while the view is navigated to.
        /// </summary>
        private readonly IMessenger _messenger;
        private readonly IDialogService _dialogService;
        private readonly ProjectService _projectService;
        private readonly PrivilegeService _privilegeService;
        private readonly RmDeviceServiceLocator _rmDeviceServiceLocator;
        private readonly LicenseChecker _licenseChecker;
        /// <summary>
        /// Both services are looked up on first use by the MessageBoxService and
        /// WindowedDocumentService properties and cached in these fields, rather than fetched in
        /// the constructor.
        /// </summary>
        private IMessageBoxService messageBoxService;
        private IDocumentManagerService windowedDocumentService;
        private ProfileItem _selectedProfile;
        /// <summary>
        /// Guards DownloadSingleDeviceData against running twice, and through the Can predicates
        /// disables most device commands while a download is in progress.
        /// </summary>
        private bool _downloadDataRunning;
        private bool _touchDisabled;
        private bool _mouseDisabled;
        private bool _keyboardDisabled;
        private string[] _licenseKeys;
        /// <summary>
        /// Hold the last computed results. The getters below return these unchanged when the inputs
        /// needed to recompute them are missing, for example while the device is offline; both
        /// start as false.
        /// </summary>
        private bool isServiceVersionTooNew = false;
        private bool isServiceVersionNewerThanLastDownload = false;
        private bool showCleanupNotificationBar;

        /// <summary>
        /// Creates a new DeviceViewModel instance.
        /// </summary>
        /// <param name="rmDevice">The <see cref="XmlRMDevice"/> of this device.</param>
        /// <param name="messenger">The <see cref="IMessenger"/> instance for handling inter-viewmodel messaging.</param>
        /// <param name="dialogService">The <see cref="IDialogService"/> instance for showing dialog windows.</param>
        /// <param name="projectService">The <see cref="ProjectService"/> instance used for loading and downloading VisuNet RM XML projects.</param>
        /// <param name="privilegeService">The service that determines what action the user can do.</param>
        /// <param name="rmDeviceServiceLocator">The service that connects to the RM Shell.</param>
        /// <returns>A new <see cref="DeviceViewModel"/> instance.</returns>
        public static DeviceViewModel Create(XmlRMDevice rmDevice, IMessenger messenger, IDialogService dialogService, ProjectService projectService, PrivilegeService privilegeService, RmDeviceServiceLocator rmDeviceServiceLocator)
        {
            // ViewModelSource.Create instantiates the generated POCO subclass, so callers must use
            // this method rather than the protected constructor to get change notification on the
            // virtual properties.
            return ViewModelSource.Create(() => new DeviceViewModel(rmDevice, messenger, dialogService, projectService, privilegeService, rmDeviceServiceLocator));
        }
#pragma warning disable IDE1006

        /// <summary>
        /// A list containing all available profiles and their states.
        /// </summary>
        public virtual BindingList<ProfileItem> SelectedProfiles { get; set; } = new BindingList<ProfileItem>();

        /// <summary>
        /// A virtual list containing the profiles. Should be considered read-only, as it is not saved back to the device.
        /// </summary>
        public BindingList<ProfileItem> Profiles { get; } = new BindingList<ProfileItem>();

        /// <summary>
        /// Both notification texts start empty. The constructor puts the default factory-reset
        /// message in, and StatusChanged restores that default each time the device comes back
        /// online.
        /// </summary>
        private string cleanupNotificationText = string.Empty;
        private string factoryResetNotificationText = string.Empty;
        private readonly string defaultFactoryResetMessage = "Wait for response of the Factory Reset.";

        protected DeviceViewModel(XmlRMDevice rmDevice, IMessenger messenger, IDialogService dialogService, ProjectService projectService, PrivilegeService privilegeService, RmDeviceServiceLocator rmDeviceServiceLocator)
        {
            _messenger = messenger;
            _dialogService = dialogService;
            _projectService = projectService;
            _privilegeService = privilegeService;
            _rmDeviceServiceLocator = rmDeviceServiceLocator;
            RMDevice = rmDevice;

            // Set through the properties so that bindings see an enabled initial state.
            // OnlineData_PropertyChanged later overwrites all three from the local input state the
            // device reports.
            KeyboardDisabled = false;
            MouseDisabled = false;
            TouchDisabled = false;

            // Resolved from the container rather than passed to Create. It decides both whether
            // the device has a CC license and whether a given profile type is licensed on it.
            _licenseChecker = IoC.Instance.Get<LicenseChecker>();

            // Each command pairs an action with the Can predicate that the UI queries. Several
            // actions call their predicate again at entry, so they do nothing if the state changed
            // after the control was enabled.
            _startProfileCommand = new AsyncCommand<ProfileItem>(StartProfile, CanStartProfile, true);
            _stopProfileCommand = new AsyncCommand<ProfileItem>(StopProfile, CanStopProfile, true);
            _deleteProfileCommand = new DelegateCommand<ProfileItem>(DeleteProfile, CanDeleteProfile, true);
            _editProfileCommand = new DelegateCommand<ProfileItem>(EditProfile, CanEditProfile, true);
            _copyProfileCommand = new DelegateCommand(CopyProfile, CanCopyProfile, true);
            _pasteProfileCommand = new DelegateCommand(PasteProfile, CanPasteProfile, true);
            _addProfileCommand = new DelegateCommand(AddProfile, CanAddProfile, true);
            _editAutoConnectInformationCommand = new DelegateCommand<ProfileItem>(EditAutoConnectInformation, CanEditAutoConnectInformation, true);
            _startSessionShadowingCommand = new DelegateCommand(StartSessionShadowing, CanStartSessionShadowing, true);
            _localInputStateChangedCommand = new AsyncCommand<string>(LocalInputStateChanged, CanLocalInputStateChanged, true);
            _showHistoryCommand = new DelegateCommand(ShowHistory, CanShowHistory, true);
            _shutdownSingleDeviceCommand = new DelegateCommand(ShutdownSingleDevice, CanShutdownSingleDevice, true);
            _restartSingleDeviceCommand = new DelegateCommand(RestartSingleDevice, CanRestartSingleDevice, true);
            _leaveMaintenanceModeCommand = new AsyncCommand(LeaveMaintenanceModeAsync, CanLeaveMaintenanceMode, true);
            _downloadSingleDeviceDataCommand = new DelegateCommand(DownloadSingleDeviceData, CanDownloadSingleDeviceData, true);
            _uploadSingleSettingsCommand = new DelegateCommand(UploadSingleSettings, CanUploadSingleSettings, true);
            _importSslCertificateCommand = new DelegateCommand(ImportSslCertificate, CanImportSslCertificate, true);
            _enterPasswordCommand = new AsyncCommand(EnterPassword, CanEnterPassword, true);
            _renameRmCommand = new DelegateCommand(RenameRm, CanRenameRm, true);
            _openTaskSwitcherCommand = new DelegateCommand(OpenTaskSwitcher, CanOpenTaskSwitcher, true);
            _deleteDeviceCommand = new DelegateCommand(DeleteDevice, CanDeleteDevice);
            // A separate command type bound to this device and this view model. Its Executed event
            // is hooked further below.
            _editSystemSettingsCommand = new EditSystemSettingsCommand(dialogService, RMDevice, this);
            _changeHostNameCommand = new DelegateCommand(ChangeHostName, CanChangeHostName, true);
            _showConnectionRefusedHintCommand = new DelegateCommand(ShowConnectionRefusedHint, true);
            _broadcastMessageCommand = new DelegateCommand(BroadcastMessage, CanBroadcastMessage, true);
            _shutdownWizardCommand = new DelegateCommand(ShutdownWizard, CanShutdownWizard, true);
            _restartWizardCommand = new DelegateCommand(RestartWizard, CanRestartWizard, true);
            _downloadWizardCommand = new DelegateCommand(DownloadWizard, CanDownloadWizard, true);
            _uploadWizardCommand = new DelegateCommand(UploadWizard, CanUploadWizard, true);
            _firmwareUpdateWizardCommand = new DelegateCommand(FirmwareUpdateWizard, CanFirmwareUpdateWizard, true);
            _themeWizardCommand = new DelegateCommand(ThemeWizard, CanThemeWizard, true);
            _convertWizardCommand = new DelegateCommand(ConvertWizard, CanConvertWizard, true);
            _cloneDeviceWizardCommand = new DelegateCommand(CloneDeviceWizard, CanCloneDeviceWizard, true);
            _applyImageWizardCommand = new DelegateCommand(ApplyImageWizard, CanApplyImageWizard, true);
            _captureImageWizardCommand = new DelegateCommand(CaptureImageWizard, CanCaptureImageWizard, true);
            _cleanupWizardCommand = new DelegateCommand(CleanupWizard, CanCleanupWizard, true);

            commands = new HashSet<IDelegateCommand>(new IDelegateCommand[]
            {
                _startProfileCommand,
                _stopProfileCommand,
                _deleteProfileCommand,
                _editProfileCommand,
                _copyProfileCommand,
                _pasteProfileCommand,
                _addProfileCommand,
                _editAutoConnectInformationCommand,
                _startSessionShadowingCommand,
                _localInputStateChangedCommand,
                _showHistoryCommand,
                _shutdownSingleDeviceCommand,
                _restartSingleDeviceCommand,
                _leaveMaintenanceModeCommand,
                _downloadSingleDeviceDataCommand,
                _uploadSingleSettingsCommand,
                _importSslCertificateCommand,
                _enterPasswordCommand,
                _renameRmCommand,
                _openTaskSwitcherCommand,
                _deleteDeviceCommand,
                _editSystemSettingsCommand,
                _changeHostNameCommand,
                _showConnectionRefusedHintCommand,
                _broadcastMessageCommand,
                _shutdownWizardCommand,
                _restartWizardCommand,
                _downloadWizardCommand,
                _uploadWizardCommand,
                _firmwareUpdateWizardCommand,
                _themeWizardCommand,
                _convertWizardCommand,
                _cloneDeviceWizardCommand,
                _applyImageWizardCommand,
                _captureImageWizardCommand
            });
            // After system settings are edited, profiles whose type the device is not licensed for
            // are removed from the offline copy and Profiles is rebuilt.
            _editSystemSettingsCommand.Executed += RemoveUnlicensedProfiles;

            // Initial text of the factory-reset bar. It stays in place until the first status
            // report for this device arrives.
            FactoryResetNotificationText = DataContractCopier.GetDeepCopy(defaultFactoryResetMessage);
        }

        /// <summary>
        /// Fetched once through the POCO GetService extension and cached; the document service is
        /// looked up by its registered key, "windowedDocumentService".
        /// </summary>
        protected IMessageBoxService MessageBoxService => messageBoxService ?? (messageBoxService = this.GetService<IMessageBoxService>());
        protected IDocumentManagerService WindowedDocumentService => windowedDocumentService ?? (windowedDocumentService = this.GetService<IDocumentManagerService>("windowedDocumentService"));

        /// <summary>
        /// Stays null until NavigatedTo resolves it from the locator. Every direct device call in
        /// this class, such as opening profiles or leaving maintenance mode, goes through this
        /// instance.
        /// </summary>
        private RmDeviceService RMDeviceService { get; set; }

        /// <summary>
        /// Gets the associated <see cref="XmlRMDevice"/> instance.
        /// </summary>
        public virtual XmlRMDevice RMDevice { get; protected set; }

        /// <summary>
        /// Gets or sets the currently selected profile.
        /// </summary>
        public virtual ProfileItem SelectedProfile
        {
            get => _selectedProfile;
            set
            {
                // Raises change notification first, then logs the new selection using the
                // ProfileItem's string form.
                SetProperty(ref _selectedProfile, value, () => SelectedProfile);
                Log.Debug(this, $"SelectedProfile changed to {value}");
            }
        }

        /// <summary>
        /// True if download data is running, False otherwise.
        /// </summary>
        public bool DownloadDataRunning
        {
            get => _downloadDataRunning;
            protected set
            {
                // Every change re-queries all commands in the set, because most CanExecute
                // predicates test this flag.
                SetProperty(ref _downloadDataRunning, value, nameof(DownloadDataRunning));
                RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets the screenshot.
        /// </summary>
        public virtual BitmapImage Screenshot { get; protected set; }

        /// <summary>
        /// Indicates whether touch is disabled.
        /// This property is bindable.
        /// </summary>
        public bool TouchDisabled
        {
            get => _touchDisabled;
            set => SetProperty(ref _touchDisabled, value, () => TouchDisabled);
        }

        /// <summary>
        /// Indicates whether mouse is disabled.
        /// This property is bindable.
        /// </summary>
        public bool MouseDisabled
        {
            get => _mouseDisabled;
            set => SetProperty(ref _mouseDisabled, value, () => MouseDisabled);
        }

        /// <summary>
        /// Indicates whether keyboard is disabled.
        /// This property is bindable.
        /// </summary>
        public bool KeyboardDisabled
        {
            get => _keyboardDisabled;
            set => SetProperty(ref _keyboardDisabled, value, () => KeyboardDisabled);
        }

        /// <summary>
        /// Contains the license key currently being used in the RM shell (both text and image). To be used by scanning tools to identify duplicated license keys.
        /// </summary>
        public string[] LicenseKeys
        {
            get => _licenseKeys;
            set => SetProperty(ref _licenseKeys, value, () => LicenseKeys);
        }

        /// <summary>
        /// True if image version is present on this device, otherwise false.
        /// </summary>
        public bool RMImageAvailable
        {
            get
            {
                // Returns false before any dereference when the device or its online snapshot is
                // missing, so other members can test image availability first.
                if (RMDevice == null || RMDevice.OnlineData.DeviceOnlineData == null)
                {
                    return false;
                }

                return !string.IsNullOrEmpty(RMDevice.OnlineData.DeviceOnlineData.ImageVersion);
            }
        }

        /// <summary>
        /// Chooses the caption resource that matches whether LanroLinAndImageVersion will include
        /// an image part.
        /// </summary>
        public string CaptionLanroLinAndImageVersion => RMImageAvailable ? Strings.DeviceViewModel_CaptionLanroLinAndImageVersionAvailable : Strings.DeviceViewModel_CaptionLanroLinAndImageVersionNotAvailable;

        public string LanroLinAndImageVersion
        {
            get
            {
                // A status other than Online gives "-". Online with an image version gives
                // "ShellVersion - ImageVersion", so shell "A" and image "B" give "A - B". Online
                // without an image gives only the shell version, and online without any online
                // snapshot gives null.
                if (RMDevice.Status == ConnectionStatus.Online)
                {
                    if (RMImageAvailable)
                    {
                        return RMDevice.OnlineData.DeviceOnlineData.ShellVersion + " - " + RMDevice.OnlineData.DeviceOnlineData.ImageVersion;
                    }

                    if (RMDevice != null && RMDevice.OnlineData.DeviceOnlineData != null)
                    {
                        return RMDevice.OnlineData.DeviceOnlineData.ShellVersion;
                    }

                    return null;
                }

                return "-";
            }
        }

        /// <summary>
        /// True if the RM has a service version which is too new for CC. False otherwise.
        /// </summary>
        public bool IsServiceVersionTooNew
        {
            get
            {
                // Recomputed only while the device is online. When offline, the last result is
                // kept, so a device that went offline after reporting a too-new version still
                // counts as too new.
                if (IsDeviceOnline())
                {
                    isServiceVersionTooNew = VersionIsIncompatible(RMDevice.OnlineData.CurrentServiceVersion);
                }
                return isServiceVersionTooNew;
            }
        }

        /// <summary>
        /// True if the RM has a newer service version than when last time the settings where downloaded in VisuNet CC, otherwise false.
        /// </summary>
        public bool IsServiceVersionNewerThanLastDownload
        {
            get
            {
                // If either version string is null or empty, the last stored result is returned
                // unchanged, which is false until a comparison has been made.
                if (RMDevice?.OfflineData?.LastServiceVersion == null || RMDevice?.OnlineData?.CurrentServiceVersion == null || string.IsNullOrEmpty(RMDevice?.OfflineData?.LastServiceVersion) || string.IsNullOrEmpty(RMDevice?.OnlineData?.CurrentServiceVersion))
                {
                    return isServiceVersionNewerThanLastDownload;
                }

                // Versions are compared for inequality with System.Version. For example,
                // LastServiceVersion "2.3" and CurrentServiceVersion "2.4" give true, and "2.4" on
                // both sides gives false.
                if (new Version(RMDevice.OfflineData.LastServiceVersion) != new Version(RMDevice.OnlineData.CurrentServiceVersion))
                {
                    isServiceVersionNewerThanLastDownload = true;
                }
                else
                {
                    isServiceVersionNewerThanLastDownload = false;
                }

                return isServiceVersionNewerThanLastDownload;
            }
        }

        /// <summary>
        /// True if the yellow notification bar on top of device view should be visible, otherwise false.
        /// </summary>
        public bool ShowConvertNotificationBar => IsServiceVersionNewerThanLastDownload && IsDeviceOnline();

        /// <summary>
        /// True if cleanup is running and the cleanup notification should be shown at all time, otherwise false.
        /// </summary>
        public bool ShowCleanupNotificationBar
        {
            get => showCleanupNotificationBar;
            set => SetProperty(ref showCleanupNotificationBar, value, nameof(ShowCleanupNotificationBar));
        }

        /// <summary>
        /// The Notification text to display in cleanupNotificationBar.
        /// </summary>
        public string CleanupNotificationText
        {
            get => cleanupNotificationText;
            set => SetProperty(ref cleanupNotificationText, value, nameof(CleanupNotificationText));
        }

        /// <summary>
        /// The notification text in the notificationBar during a Factory Reset.
        /// </summary>
        public string FactoryResetNotificationText
        {
            get => factoryResetNotificationText;
            set => SetProperty(ref factoryResetNotificationText, value, nameof(FactoryResetNotificationText));
        }

        #region Commands

        /// <summary>
        /// Exposed as interfaces for binding, while the private fields keep the concrete command
        /// types so that RaiseCanExecuteChanged can be called on them.
        /// </summary>
        public ICommand<ProfileItem> StartProfileCommand => _startProfileCommand;

        public ICommand<ProfileItem> StopProfileCommand => _stopProfileCommand;

        public ICommand<ProfileItem> DeleteProfileCommand => _deleteProfileCommand;

        public ICommand<ProfileItem> EditProfileCommand => _editProfileCommand;

        public ICommand CopyProfileCommand => _copyProfileCommand;

        public ICommand<ProfileItem> EditAutoConnectInformationCommand => _editAutoConnectInformationCommand;

        public ICommand PasteProfileCommand => _pasteProfileCommand;

        public ICommand AddProfileCommand => _addProfileCommand;

        public ICommand EditSystemSettingsCommand => _editSystemSettingsCommand;

        public ICommand StartSessionShadowingCommand => _startSessionShadowingCommand;

        public ICommand<string> LocalInputStateChangedCommand => _localInputStateChangedCommand;

        public ICommand ShowHistoryCommand => _showHistoryCommand;

        public ICommand ShutdownSingleDeviceCommand => _shutdownSingleDeviceCommand;

        public ICommand RestartSingleDeviceCommand => _restartSingleDeviceCommand;

        public ICommand LeaveMaintenanceModeCommand => _leaveMaintenanceModeCommand;

        public ICommand DownloadSingleDeviceDataCommand => _downloadSingleDeviceDataCommand;

        public ICommand UploadSingleSettingsCommand => _uploadSingleSettingsCommand;

        public ICommand ImportSslCertificateCommand => _importSslCertificateCommand;

        public ICommand EnterPasswordCommand => _enterPasswordCommand;

        public ICommand RenameRmCommand => _renameRmCommand;

        public ICommand OpenTaskSwitcherCommand => _openTaskSwitcherCommand;

        public ICommand DeleteDeviceCommand => _deleteDeviceCommand;

        public ICommand ChangeHostNameCommand => _changeHostNameCommand;

        public ICommand ShowConnectionRefusedHintCommand => _showConnectionRefusedHintCommand;

        public ICommand BroadcastMessageCommand => _broadcastMessageCommand;

        public ICommand ShutdownWizardCommand => _shutdownWizardCommand;

        public ICommand RestartWizardCommand => _restartWizardCommand;

        public ICommand DownloadWizardCommand => _downloadWizardCommand;

        public ICommand UploadWizardCommand => _uploadWizardCommand;

        public ICommand FirmwareUpdateWizardCommand => _firmwareUpdateWizardCommand;

        public ICommand CloneDeviceWizardCommand => _cloneDeviceWizardCommand;
        public ICommand ApplyImageWizardCommand => _applyImageWizardCommand;

        public ICommand CaptureImageWizardCommand => _captureImageWizardCommand;

        public ICommand CleanupWizardCommand => _cleanupWizardCommand;

        #endregion Commands

        #region Command Implementations

        public ICommand ThemeWizardCommand => _themeWizardCommand;

        public DelegateCommand ConvertWizardCommand
        {
            get { return _convertWizardCommand; }
            set { SetProperty(ref _convertWizardCommand, value, nameof(ConvertWizard)); }
        }

        private async Task LeaveMaintenanceModeAsync()
        {
            // Depends on RMDeviceService, which exists only after NavigatedTo.
            await RMDeviceService.LeaveMaintenanceModeAsync();
        }

        private bool CanLeaveMaintenanceMode()
        {
            // Enabled whenever the device reports any maintenance state other than Normal. Without
            // an online snapshot it stays disabled.
            var onlineData = RMDevice.OnlineData.DeviceOnlineData;
            if (onlineData == null)
            {
                return false;
            }

            return onlineData.MaintenanceModeState != MaintenanceModeServiceState.Normal;
        }

        private void DownloadSingleDeviceData()
        {
            // Repeats the predicate's checks at entry. The running flag also stops a second call,
            // such as one from InitiateAutoDownload after a status message, while the first is
            // still in progress.
            if (IsServiceVersionTooNew)
            {
                return;
            }

            if (DownloadDataRunning)
            {
                return;
            }

            // Set before any dialog, so the commands stay disabled for the whole operation
            // including the confirmation. Both return paths below clear the flag again.
            DownloadDataRunning = true;

            // A confirmation is asked for only when there are unsaved local changes and the device
            // has been synchronized before. A first download, or a device with no local changes,
            // proceeds directly.
            if (RMDevice.IsDirty)
            {
                if (RMDevice.OfflineData.LastSynchronizationTime != null)
                {
                    var result = MessageBoxService.ShowMessage("Are you sure you want to download the device settings from " + RMDevice.HostName + "? Your local changes will be overwritten.", $"{RMDevice.HostName}:{RMDevice.Port} - Download Device Settings", MessageButton.YesNo, MessageIcon.Question, MessageResult.Yes);
                    if (result == MessageResult.No)
                    {
                        // Cancel this operation.
                        DownloadDataRunning = false;
                        return;
                    }
                }
            }

            // The download runs inside this modal dialog's view model. ShowDialog returns once the
            // user closes it with OK, after which the view model's OperationFailed flag is read.
            var vm = DownloadSettingsViewModel.Create(RMDevice, RMDeviceService, _dialogService);
            var okCommand = new UICommand() { Caption = "OK", IsDefault = true, Command = vm.CloseWindowCommand, IsCancel = false };
            _dialogService.ShowDialog(new[] { okCommand }, $"{RMDevice.HostName}:{RMDevice.Port} - Download Device Settings", nameof(DownloadSettingsDialog), vm);

            // Profiles are rebuilt only when the dialog reports success and a synchronization time
            // now exists, so a failed download leaves the displayed list as it was.
            if (!vm.OperationFailed)
            {
                if (RMDevice.OfflineData.LastSynchronizationTime != null)
                {
                    UpdateProfiles();
                    RaisePropertyChanged();
                    RaiseCanExecuteChanged();
                }
            }

            DownloadDataRunning = false;
        }

        private bool CanDownloadSingleDeviceData()
        {
            return !DownloadDataRunning && IsDeviceOnline() && !IsServiceVersionTooNew;
        }

        private void UploadSingleSettings()
        {
            // The checks run in a fixed order, and each one stops the upload after showing its own
            // message: predicate, license, service version, downloaded data version, duplicate
            // license key, write filter, and then the user's confirmation.
            if (!CanUploadSingleSettings())
            {
                return;
            }

            // Without a CC license, the upload is still allowed when the device reports no license
            // keys or when the device permits a single unlicensed upload. It is blocked only when
            // keys are reported and that allowance is not set.
            if (!RMHasCCLicense())
            {
                if (RMDevice.OnlineData.DeviceOnlineData?.LicenseKeys != null && !RMDevice.CanUploadOnceWithoutLicense)
                {
                    ShowInvalidLicenseDialog();
                    return;
                }
            }

            if (CheckServiceVersionAndShowDialogIfIncompatible())
            {
                return;
            }

            if (CheckIfDownloadedLanroLinInfoIsIncompatibleAndShowDialog())
            {
                return;
            }

            if (CheckIfLicenseKeyIsDuplicatedAndShowMessageBoxIfSo())
            {
                return;
            }

            if (CheckifDeviceIsProtected())
            {
                ShowDeviceProtectedMessageBox();
                return;
            }

            var result = MessageBoxService.ShowMessage("Are you sure you want to upload the current device settings to " + RMDevice.HostName + "?", $"{RMDevice.HostName}:{RMDevice.Port} - Upload Device Settings", MessageButton.YesNo, MessageIcon.Question, MessageResult.Yes);
            if (result == MessageResult.No)
            {
                // Cancel this operation.
                return;
            }

            // As with the download, the upload runs in the dialog's view model. Nothing here
            // inspects its outcome after the dialog closes.
            var vm = UploadSettingsViewModel.Create(RMDevice, RMDeviceService, _dialogService);
            var okCommand = new UICommand() { Caption = Strings.DialogButton_Okay, IsDefault = true, Command = vm.CloseWindowCommand, IsCancel = false };
            _dialogService.ShowDialog(new[] { okCommand }, $"{RMDevice.HostName}:{RMDevice.Port} - Upload Device Settings", nameof(UploadSettingsDialog), vm);
        }

        private bool CanUploadSingleSettings()
        {
            // Also disabled while IsServiceVersionNewerThanLastDownload is true, that is, while
            // the device's service version differs from the one recorded at the last download.
            return IsDeviceOnline() && !DownloadDataRunning && RMDevice.OnlineData.DeviceOnlineData != null && _privilegeService.HasPrivilege(Privilege.CAN_UPLOAD_SETTINGS) && !IsServiceVersionTooNew && !IsServiceVersionNewerThanLastDownload;
        }

        private void ImportSslCertificate()
        {
            if (!CanImportSslCertificate())
            {
                return;
            }
            // Unlike the settings upload, a missing CC license always blocks the certificate
            // import; there is no single-upload allowance.
            if (!RMHasCCLicense())
            {
                ShowInvalidLicenseDialog();
                return;
            }

            if (CheckIfLicenseKeyIsDuplicatedAndShowMessageBoxIfSo())
            {
                return;
            }

            if (CheckifDeviceIsProtected())
            {
                ShowDeviceProtectedMessageBox();
                return;
            }

            var vm = ImportSslCertificateViewModel.Create(RMDeviceService);
            // Hands this view model's file dialog service to the import view model, which is
            // created here and not by a view, so that the import dialog can pick a certificate
            // file.
            vm.OpenFileDialogService = this.GetService<IOpenFileDialogService>();
            // The Import button's command can execute only once the import view model holds a
            // certificate file. Pressing it passes that view model on to
            // OnImportCertButtonPressed.
            var okCommand = new UICommand()
            {
                Caption = "Import",
                IsCancel = false,
                IsDefault = true,
                Command = new DelegateCommand<CancelEventArgs>(x =>
                {
                    // Leaving Cancel false lets the import dialog close normally, while the
                    // follow-up upload dialog is opened from inside this handler.
                    x.Cancel = false;
                    OnImportCertButtonPressed(vm);
                }, x => vm.CertificateFile != null)
            };

            var cancelCommand = new UICommand() { Id = MessageBoxResult.Cancel, Caption = Strings.DialogButton_Cancel, IsCancel = true, IsDefault = false };
            _dialogService.ShowDialog(new[] { okCommand, cancelCommand }, $"{RMDevice.HostName}:{RMDevice.Port} - Import SSL Certificate", nameof(ImportSslCertificateDialog), vm);
        }

        private bool CanImportSslCertificate()
        {
            return IsDeviceOnline() && !DownloadDataRunning && _privilegeService.HasPrivilege(Privilege.CAN_UPLOAD_SETTINGS);
        }

        private void OnImportCertButtonPressed(ImportSslCertificateViewModel importSslCertificateViewModel)
        {
            if (importSslCertificateViewModel != null)
            {
                // Closes the file selection dialog first. A second modal dialog then uploads the
                // certificate that the import view model holds, because that view model is passed
                // to the upload view model.
                importSslCertificateViewModel.CloseWindow();

                var vm = UploadSslCertificateViewModel.Create(RMDevice, RMDeviceService, _dialogService, importSslCertificateViewModel);
                var okCommand = new UICommand() { Caption = Strings.DialogButton_Okay, IsDefault = true, Command = vm.CloseWindowCommand, IsCancel = false };
                _dialogService.ShowDialog(new[] { okCommand }, $"{RMDevice.HostName}:{RMDevice.Port} - Upload SSL Certificate", nameof(UploadSslCertificateDialog), vm);
            }
        }

        private async Task StartProfile(ProfileItem profile)
        {
            // The predicate, the CC license and the duplicate key are checked in that order. The
            // profile is then opened on the device by the Guid of its referenced profile, and
            // OpenProfileAsync requests a refresh afterwards.
            if (!CanStartProfile(profile))
            {
                return;
            }
            if (!RMHasCCLicense())
            {
                ShowInvalidLicenseDialog();
                return;
            }

            if (CheckIfLicenseKeyIsDuplicatedAndShowMessageBoxIfSo())
            {
                return;
            }

            await OpenProfileAsync(profile.ReferencedProfile.Guid);
        }

        private bool CanStartProfile(ProfileItem profile)
        {
            // Whether the current state allows a start is decided by ProfileState's
            // CanProfileBeStarted. A null item disables the command.
            return profile != null && profile.ProfileState.CanProfileBeStarted() && IsDeviceOnline() && _privilegeService.HasPrivilege(Privilege.CAN_START_STOP_PROFILES);
        }

        private async Task StopProfile(ProfileItem profile)
        {
            if (!CanStopProfile(profile))
            {
                return;
            }
            if (!RMHasCCLicense())
            {
                ShowInvalidLicenseDialog();
                return;
            }
            if (CheckIfLicenseKeyIsDuplicatedAndShowMessageBoxIfSo())
            {
                return;
            }
            // Mirrors StartProfile; the device closes the profile by Guid and a refresh is
            // requested afterwards.
            await CloseProfileAsync(profile.ReferencedProfile.Guid);
        }

        private bool CanStopProfile(ProfileItem profile)
        {
            return profile != null && profile.ProfileState.CanProfileBeStopped() && IsDeviceOnline() && _privilegeService.HasPrivilege(Privilege.CAN_START_STOP_PROFILES);
        }

        private void DeleteProfile(ProfileItem profile)
        {
            if (!CanDeleteProfile(profile))
            {
                return;
            }

            var result = MessageBoxService.ShowMessage("Are you sure you want to delete the profile '" + profile.ReferencedProfile.Name + "' on " + RMDevice.HostName + "?", $"{RMDevice.HostName}:{RMDevice.Port} - Delete Profile", MessageButton.YesNo, MessageIcon.Question, MessageResult.Yes);
            if (result == MessageResult.No)
            {
                // Cancel this operation.
                return;
            }

            // If ProfilesInfo is null, remainingProfiles is null and ToArray throws. Deletion changes only the
            // local copy and marks the device dirty; nothing is sent to the device here.
            var remainingProfiles = RMDevice.OfflineData.ShellInformationData.ProfilesInfo?
                          .Where(p => p.Guid != profile.ReferencedProfile.Guid);
            RMDevice.OfflineData.ShellInformationData.ProfilesInfo = remainingProfiles.ToArray();
            // Marking the device dirty makes a later download ask before it overwrites local
            // changes. UpdateProfiles then rebuilds the displayed list from the reduced array.
            RMDevice.IsDirty = true;
            UpdateProfiles();
        }

        private bool CanDeleteProfile(ProfileItem profile)
        {
            return profile != null && _privilegeService.HasPrivilege(Privilege.CAN_EDIT_PROFILES);
        }

        private void EditProfile(ProfileItem profile)
        {
            if (!CanEditProfile(profile))
            {
                return;
            }

            // Runs modally through EditProfileCommand. The same ProfileItem is then updated in
            // place rather than rebuilding the whole Profiles list.
            new EditProfileCommand(_dialogService, RMDevice).Execute(profile);

            profile.Update();
        }

        private bool CanEditProfile(ProfileItem profile)
        {
            // Editing needs shell information from a previous download, shown by a non-empty shell
            // version. It uses the CAN_EDIT_PROFILES privilege, as the other profile commands do.
            return profile != null &&
                    !string.IsNullOrWhiteSpace(RMDevice.OfflineData.ShellInformationData?.ShellVersion) &&
                   _privilegeService.HasPrivilege(Privilege.CAN_EDIT_PROFILES);
        }

        private bool CanCopyProfile()
        {
            // Works on the multi-selection SelectedProfiles, not on SelectedProfile; one or more
            // selected items enable it.
            return SelectedProfiles.Count >= 1 && _privilegeService.HasPrivilege(Privilege.CAN_EDIT_PROFILES);
        }

        private void CopyProfile()
        {
            if (!CanCopyProfile())
            {
                return;
            }

            if (!RMHasCCLicense())
            {
                ShowInvalidLicenseDialog();
                return;
            }

            if (CheckIfLicenseKeyIsDuplicatedAndShowMessageBoxIfSo())
            {
                return;
            }

            // Takes a deep copy of the referenced profiles through DataContractCopier. The copy is
            // then stored as a byte array under the clipboard format that PasteProfile reads back.
            var profilesToCopy = DataContractCopier.GetDeepCopy(SelectedProfiles.Select(x => x.ReferencedProfile).ToList());

            try
            {
                foreach (var profileInformation in profilesToCopy)
                {
                    Log.Debug(this, $"Adding profile {profileInformation.Name} from {RMDevice.HostName}:{RMDevice.Port} to the clipboard");
                }

                // Clipboard calls can throw when another process holds the clipboard open. The
                // catch logs the error and the copy is dropped.
                Clipboard.Clear();
                Clipboard.SetData("VISUNET_CC_PROFILE_CLIPBOARD_FORMAT", profilesToCopy.SerializeToArray());
            }
            catch (Exception exception)
            {
                Log.Error(this, "Could not copy profile", exception);
            }
        }

        private bool CanPasteProfile()
        {
            try
            {
                // Any clipboard exception makes paste unavailable rather than failing the
                // CanExecute query.
                var hasDataInClipboard = Clipboard.ContainsData("VISUNET_CC_PROFILE_CLIPBOARD_FORMAT");
                var hasPermission = _privilegeService.HasPrivilege(Privilege.CAN_EDIT_PROFILES);
                return hasDataInClipboard && hasPermission;
            }
            catch
            {
                return false;
            }
        }

        private void PasteProfile()
        {
            if (!CanPasteProfile())
            {
                return;
            }

            if (!RMHasCCLicense())
            {
                ShowInvalidLicenseDialog();
                return;
            }

            if (CheckIfLicenseKeyIsDuplicatedAndShowMessageBoxIfSo())
            {
                return;
            }

            try
            {
                // Checked again because the clipboard may have changed since CanPasteProfile ran.
                // The else branch only logs.
                if (Clipboard.ContainsData("VISUNET_CC_PROFILE_CLIPBOARD_FORMAT"))
                {
                    var serializedProfiles = Clipboard.GetData("VISUNET_CC_PROFILE_CLIPBOARD_FORMAT") as byte[];

                    if (serializedProfiles != null)
                    {
                        var profileConverterService = IoC.Instance.Get<ProfileConverterService>();

                        List<ProfileInformation> deserializedList = ProfileInformationListExtension.DeserializeFromArray(serializedProfiles);
                        List<ProfileInformation> toAddList = new List<ProfileInformation>();

                        foreach (var copiedProfileInformation in deserializedList)
                        {
                            // Determines the version each copied profile is converted from. It
                            // comes first from the device's AvailableProfileTypes2 for that
                            // profile; otherwise LastServiceVersion is parsed, and a parse failure
                            // throws and is logged by the outer catch.
                            var sourceVersion = profileConverterService.GetSupportedAssemblyVersionFromAvailableProfileTypes2(
                                RMDevice.OfflineData.ShellInformationData.AvailableProfileTypes2, copiedProfileInformation);
                            // Fallback to OfflineData.LastServiceVersion
                            if (sourceVersion == null)
                            {
                                sourceVersion = Version.Parse(RMDevice.OfflineData.LastServiceVersion);
                            }

                            var profileInformation = profileConverterService.ConvertProfile(copiedProfileInformation, sourceVersion);
                            // A fresh Guid keeps the pasted copy distinct from its source, so
                            // pasting into the same device adds a second profile instead of
                            // matching the first.
                            profileInformation.Guid = Guid.NewGuid().ToString();

                            var profileName = profileInformation.Name;

                            // Looks for a free name by testing at most 20 candidates, compared
                            // case-insensitively against the profiles already in ProfilesInfo. For
                            // a taken name "X" the candidates are "X", "X_Copy 0", "X_Copy 1" and
                            // so on. If all of them are taken, the loop ends with "X_Copy 19".
                            for (int i = 0; i < 20; i++)
                            {
                                bool found = false;
                                foreach (var profile in RMDevice.OfflineData.ShellInformationData.ProfilesInfo)
                                {
                                    if (string.Equals(profileName, profile.Name, StringComparison.OrdinalIgnoreCase))
                                    {
                                        found = true;
                                    }
                                }

                                if (found == false)
                                {
                                    break;
                                }
                                profileName = $"{profileInformation.Name}_Copy {i}";
                            }
                            profileInformation.Name = profileName;
                            Log.Debug(this, "Importing profile " + profileInformation.Name + " from the clipboard");

                            // One unlicensed profile ends the whole paste before anything is
                            // added, so the device list is never partly updated.
                            if (_licenseChecker.RmHasLicenseForProfileType(profileInformation.Type, RMDevice) == false)
                            {
                                Log.Info(this, "User tried to paste a profile on a device that doesn't have the needed license.");
                                var caption = "Missing License";
                                var message = "You cannot paste the profile " + profileInformation.Name +
                                              " on this device, because it does not have the required license. Please add a valid license to continue.";
                                MessageBoxService.ShowMessage(message, caption, MessageButton.OK, MessageIcon.Error);
                                return;
                            }
                            toAddList.Add(profileInformation);
                        }

                        // The existing array is copied into a list, the converted profiles are
                        // appended, and the result is assigned back as a new array before the
                        // device is marked dirty.
                        var newList = RMDevice.OfflineData.ShellInformationData.ProfilesInfo.ToList();

                        toAddList.ForEach(x=>newList.Add(x));

                        RMDevice.OfflineData.ShellInformationData.ProfilesInfo = newList.ToArray();

                        RMDevice.IsDirty = true;
                    }
                    // Runs even when the clipboard held no byte array; in that case it only
                    // redisplays the unchanged list.
                    UpdateProfiles();
                }
                else
                {
                    Log.Error(this, "The Clipboard does not contain the expected data: Profile: " + Clipboard.ContainsData("VISUNET_CC_PROFILE_CLIPBOARD_FORMAT"));
                }
            }
            catch (Exception e)
            {
                Log.Error(this, "Could not paste profile", e);
            }
        }

        private void RestartSingleDevice()
        {
            // There is no predicate check at entry; CanRestartSingleDevice gates this action
            // through the command. The license and duplicate-key checks still run first.
            if (!RMHasCCLicense())
            {
                ShowInvalidLicenseDialog();
                return;
            }

            if (CheckIfLicenseKeyIsDuplicatedAndShowMessageBoxIfSo())
            {
                return;
            }

            string title = $"{RMDevice.HostName}:{RMDevice.Port} - Restart Device";
            bool? enableWriteFilter = null;
            // When the Unified Write Filter is installed, a reboot dialog lets the user choose the
            // write filter setting, seeded with whether it is enabled in the current session.
            // Otherwise a plain yes/no confirmation is shown and enableWriteFilter stays null.
            if (RMDevice.OnlineData.DeviceOnlineData.UnifiedWriteFilterOnlineData != null && RMDevice.OnlineData.DeviceOnlineData.UnifiedWriteFilterOnlineData.IsInstalled)
            {
                var rebootDialog = new RebootDialogViewModel(RMDevice.HostName, RMDevice.OnlineData.DeviceOnlineData.UnifiedWriteFilterOnlineData.IsEnabledCurrentSession);

                if (_dialogService.ShowDialog(MessageButton.YesNo, title, nameof(RebootDialog), rebootDialog) != MessageResult.Yes)
                {
                    return;
                }

                enableWriteFilter = rebootDialog.EnableWriteFilter;
            }
            else if (MessageBoxService.ShowMessage("Are you sure you want to restart " + RMDevice.HostName + "?", title, MessageButton.YesNo, MessageIcon.Question, MessageResult.Yes) != MessageResult.Yes)
            {
                return;
            }

            // Passes the user's write filter choice to the restart view model, or null when no
            // filter is installed.
            var vm = RestartDeviceViewModel.Create(RMDevice, RMDeviceService, _dialogService, enableWriteFilter);
            var okCommand = new UICommand() { Caption = "OK", IsDefault = true, Command = vm.CloseWindowCommand, IsCancel = false };
            _dialogService.ShowDialog(new[] { okCommand }, title, nameof(RestartDeviceDialog), vm);
        }

        private bool CanRestartSingleDevice()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_CONTROL_DEVICES) && IsDeviceOnline() && !DownloadDataRunning;
        }

        private void ShutdownSingleDevice()
        {
            if (!RMHasCCLicense())
            {
                ShowInvalidLicenseDialog();
                return;
            }

            if (CheckIfLicenseKeyIsDuplicatedAndShowMessageBoxIfSo())
            {
                return;
            }

            // Only an explicit No cancels; any other result proceeds to the shutdown dialog.
            var result = MessageBoxService.ShowMessage("Are you sure you want to shutdown " + RMDevice.HostName + "?", $"{RMDevice.HostName}:{RMDevice.Port} - Shutdown Device", MessageButton.YesNo, MessageIcon.Question, MessageResult.Yes);
            if (result == MessageResult.No)
            {
                return;
            }

            var vm = ShutdownDeviceViewModel.Create(RMDevice, RMDeviceService, _dialogService);
            var okCommand = new UICommand() { Caption = Strings.DialogButton_Okay, IsDefault = true, Command = vm.CloseWindowCommand, IsCancel = false };
            _dialogService.ShowDialog(new[] { okCommand }, $"{RMDevice.HostName}:{RMDevice.Port} - Shutdown Device", nameof(ShutdownDeviceDialog), vm);
        }

        private bool CanShutdownSingleDevice()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_CONTROL_DEVICES) && IsDeviceOnline() && !DownloadDataRunning;
        }

        private void StartSessionShadowing()
        {
            if (!CanStartSessionShadowing())
            {
                return;
            }

            if (!RMHasCCLicense())
            {
                ShowInvalidLicenseDialog();
                return;
            }

            if (CheckIfLicenseKeyIsDuplicatedAndShowMessageBoxIfSo())
            {
                return;
            }

            // Desktop sharing must be enabled on the device. The online snapshot is non-null at
            // this point because CanStartSessionShadowing, called at entry, requires it.
            if (!RMDevice.OnlineData.DeviceOnlineData.DesktopSharingEnabled)
            {
                ShowCantStartSessionShadowingDialog();
                return;
            }

            // One shadowing window per host name: an existing document with that Id is shown
            // again, and otherwise a new one is created using the host name as its Id.
            var document = WindowedDocumentService.FindDocumentById(RMDevice.HostName);
            if (document == null)
            {
                var vm = SessionShadowingViewModel.Create(RMDevice, RMDeviceService, this);
                document = WindowedDocumentService.CreateDocument(nameof(SessionShadowingView), vm);
                document.Title = RMDevice.HostName.ToUpper();
                document.Id = RMDevice.HostName;
                // The VNC control lives in the view, so it is reached through the document
                // window's content and handed to the view model after the document is created.
                var view = (SessionShadowingView)((WindowedDocumentUIService.WindowDocument)document).Window.RealWindow.Content;
                vm.VncClient = view.vncClient;
            }

            document.Show();
        }

        private bool CanStartSessionShadowing()
        {
            return IsDeviceOnline() && !DownloadDataRunning && _privilegeService.HasPrivilege(Privilege.CAN_VIEW_SESSION_SHADOWING) && RMDevice.OnlineData.DeviceOnlineData != null;
        }

        private void ShowCantStartSessionShadowingDialog()
        {
            var message =
                "Cannot start session shadowing because desktop sharing is not enabled on the device.";
            var caption = "Cannot start session shadowing.";
            MessageBoxService.ShowMessage(message, caption, MessageButton.OK, MessageIcon.Error);
        }

        private void ShowHistory()
        {
            // Shows the detailed version information in a modal dialog built from the device and
            // its service; the dialog result is not used.
            var viewModel = DevExpress.Mvvm.POCO.ViewModelSource.Create(() => new ShowHistoryViewModel(RMDevice, RMDeviceService));
            _dialogService.ShowDialog(MessageButton.OKCancel, $"{RMDevice.HostName}:{RMDevice.Port} - Detailed Version Information", nameof(ShowHistoryDialog), viewModel);
        }

        private bool CanShowHistory()
        {
            return IsDeviceOnline() && !DownloadDataRunning;
        }

        private async Task LocalInputStateChanged(string param)
        {
            // Only the input named by param gets a value, the negation of its current Disabled
            // flag. The other two are passed as null, and an unrecognized name sends all three as
            // null.
            bool? mouse = null, keyboard = null, touch = null;

            // Matching ignores case, so "Mouse" and "mouse" select the same input.
            switch (param.ToLower())
            {
                case "mouse": mouse = !MouseDisabled; break;
                case "keyboard": keyboard = !KeyboardDisabled; break;
                case "touch": touch = !TouchDisabled; break;
            }
            await SetLocalInputStateAsync(mouse, keyboard, touch);
        }

        private bool CanLocalInputStateChanged(string param)
        {
            // Unlike most commands, the CC license is part of the predicate itself, so without it
            // the toggles are disabled instead of showing the license dialog.
            return _privilegeService.HasPrivilege(Privilege.CAN_TOGGLE_LOCAL_INPUT) && RMHasCCLicense() && IsDeviceOnline() && !DownloadDataRunning;
        }

        private void AddProfile()
        {
            // The profile list is rebuilt only when AddProfileCommand reports that a profile was
            // added.
            if (new AddProfileCommand(_dialogService, _messenger, RMDevice).Execute())
            {
                UpdateProfiles();
            }
        }

        private bool CanAddProfile()
        {
            // Needs at least one available profile type from a previous download. Any missing link
            // in the chain gives null, which compares as false.
            return RMDevice?.OfflineData?.ShellInformationData?.AvailableProfileTypes2?.Count > 0 && _privilegeService.HasPrivilege(Privilege.CAN_EDIT_PROFILES);
        }

        private void EditAutoConnectInformation(ProfileItem profile)
        {
            if (!CanEditAutoConnectInformation(profile))
            {
                return;
            }

            // The dialog command receives the device and the chosen profile and does its own work;
            // nothing is refreshed here afterwards.
            new OpenEditAutoConnectDialogCommand(_dialogService, RMDevice, profile).Execute();
        }

        private bool CanEditAutoConnectInformation(ProfileItem profile)
        {
            // Availability depends on a capability reported in the online data and on the
            // profile-editing privilege.
            return RMDevice.OnlineData.Capabilities.SupportsEditingAutoConnectInformation()
                   && _privilegeService.HasPrivilege(Privilege.CAN_EDIT_PROFILES);
        }

        private async Task EnterPassword()
        {
            // After the password dialog completes, an immediate refresh of this device is
            // requested.
            await new OpenEnterPasswordDialogCommand(_dialogService).ExecuteAsync(RMDevice);
            ForceRefresh();
        }

        private bool CanEnterPassword()
        {
            // Available only while the device's status is IncorrectPassword.
            return RMDevice != null && RMDevice.Status == ConnectionStatus.IncorrectPassword;
        }

        private void RenameRm()
        {
            // Renaming and host name changes are delegated to dialog commands that take the
            // device; they are gated only by the device-management privilege.
            new RenameRmCommand(_dialogService).Execute(RMDevice);
        }

        private bool CanRenameRm()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_MANAGE_DEVICES);
        }

        private void ChangeHostName()
        {
            new ChangeHostNameCommand(_dialogService).Execute(RMDevice);
        }

        private bool CanChangeHostName()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_MANAGE_DEVICES);
        }

        private void OpenTaskSwitcher()
        {
            // Resolves the device service through the container's locator on each call instead of
            // using the RMDeviceService property.
            IoC.Instance.Get<RmDeviceServiceLocator>().GetInstance(RMDevice).OpenTaskSwitcher();
        }

        private bool CanOpenTaskSwitcher()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_CONTROL_DEVICES) && IsDeviceOnline() && RMDevice.OnlineData.Capabilities.SupportsOpeningTaskSwitcher();
        }

        private void ShowConnectionRefusedHint()
        {
            MessageBoxService.ShowMessage(Strings.ConnectionRefused_Message, Strings.ConnectionRefused_Title, MessageButton.OK, MessageIcon.Information);
        }

        public void BroadcastMessage()
        {
            // Hands the dialog service and the service locator to a broadcast command that works
            // on this device.
            new BroadcastMessageCommand(_dialogService, _rmDeviceServiceLocator).Execute(RMDevice);
        }

        public bool CanBroadcastMessage()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_CONTROL_DEVICES) && IsDeviceOnline() && !DownloadDataRunning;
        }

        private void UploadWizard()
        {
            var oneRMDevice = new List<XmlRMDevice>();
            oneRMDevice.Add(RMDevice);
            // The wizards take a list of devices; here the list holds only this device. After the
            // upload wizard, bindings are refreshed and profiles the device lacks a license for
            // are dropped from the offline copy.
            IoC.Instance.Get<UploadWizardCommand>().Execute(oneRMDevice);
            RaisePropertiesChanged();
            RemoveUnlicensedProfiles();
        }

        private bool CanUploadWizard()
        {
            return IsDeviceOnline() && !DownloadDataRunning && RMDevice.OnlineData.DeviceOnlineData != null && _privilegeService.HasPrivilege(Privilege.CAN_UPLOAD_SETTINGS);
        }

        private void DownloadWizard()
        {
            var oneRMDevice = new List<XmlRMDevice>();
            oneRMDevice.Add(RMDevice);
            IoC.Instance.Get<DownloadWizardCommand>().Execute(oneRMDevice);

            // Only property notifications follow the download wizard; the profile list is rebuilt
            // by OfflineData_PropertyChanged if the wizard replaces ShellInformationData.
            RaisePropertiesChanged();
        }

        private bool CanDownloadWizard()
        {
            // Always executable, unlike the single-device download, which needs the device to be
            // online and not too new.
            return true;
        }

        private void FirmwareUpdateWizard()
        {
            var oneRMDevice = new List<XmlRMDevice>();
            oneRMDevice.Add(RMDevice);
            IoC.Instance.Get<FirmwareUpdateWizardCommand>().Execute(oneRMDevice);
        }

        private bool CanFirmwareUpdateWizard()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_FIRMWARE_UPDATE);
        }

        private void RestartWizard()
        {
            var oneRMDevice = new List<XmlRMDevice>();
            oneRMDevice.Add(RMDevice);
            IoC.Instance.Get<RestartWizardCommand>().Execute(oneRMDevice);
        }

        private bool CanRestartWizard()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_CONTROL_DEVICES);
        }

        private void ApplyImageWizard()
        {
            var oneRMDevice = new List<XmlRMDevice>();
            oneRMDevice.Add(RMDevice);
            IoC.Instance.Get<ApplyImageWizardCommand>().Execute(oneRMDevice);
        }

        private bool CanApplyImageWizard()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_CONTROL_DEVICES);
        }

        private void CaptureImageWizard()
        {
            var oneRMDevice = new List<XmlRMDevice>();
            oneRMDevice.Add(RMDevice);
            IoC.Instance.Get<CaptureImageWizardCommand>().Execute(oneRMDevice);
        }

        private bool CanCaptureImageWizard()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_CONTROL_DEVICES);
        }

        private void ShutdownWizard()
        {
            var oneRMDevice = new List<XmlRMDevice>();
            oneRMDevice.Add(RMDevice);
            IoC.Instance.Get<ShutdownWizardCommand>().Execute(oneRMDevice);
        }

        private bool CanShutdownWizard()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_CONTROL_DEVICES);
        }

        private void ConvertWizard()
        {
            var oneRMDevice = new List<XmlRMDevice>();
            oneRMDevice.Add(RMDevice);
            IoC.Instance.Get<ConvertWizardCommand>().Execute(oneRMDevice);
            RaisePropertiesChanged();
            // As after the upload wizard, bindings are refreshed and unlicensed profiles are
            // stripped after a conversion.
            RemoveUnlicensedProfiles();
        }

        private bool CanConvertWizard()
        {
            // Available only while the device is online; no privilege is checked.
            return RMDevice?.Status == ConnectionStatus.Online;
        }

        private void CloneDeviceWizard()
        {
            var oneRMDevice = new List<XmlRMDevice>() { RMDevice };
            // Built directly with the dialog service rather than taken from the container as the
            // other wizards are.
            new CloneDeviceWizardCommand(_dialogService).Execute(oneRMDevice);
        }

        private bool CanCloneDeviceWizard()
        {
            // Requires the upload privilege and a completed earlier synchronization to clone from.
            return _privilegeService.HasPrivilege(Privilege.CAN_UPLOAD_SETTINGS) && RMDevice?.OfflineData?.LastSynchronizationTime != null;
        }

        private void CleanupWizard()
        {
            var oneRMDevice = new List<XmlRMDevice>();
            oneRMDevice.Add(RMDevice);
            IoC.Instance.Get<CleanupWizardCommand>().Execute(oneRMDevice);
        }

        private bool CanCleanupWizard()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_CONTROL_DEVICES);
        }

        private void ThemeWizard()
        {
            var oneRMDevice = new List<XmlRMDevice>();
            oneRMDevice.Add(RMDevice);
            IoC.Instance.Get<ThemeWizardCommand>().Execute(oneRMDevice);
        }

        private bool CanThemeWizard()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_UPLOAD_SETTINGS);
        }

        /// <summary>
        /// In order for the view to visualize the device profile list,
        /// this method should be called when the ShellInformationMethod changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OfflineData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a replaced ShellInformationData rebuilds Profiles; other offline property
            // changes are ignored.
            if (e.PropertyName == nameof(XmlRMDeviceOfflineData.ShellInformationData))
            {
                UpdateProfiles();
            }
            return;
        }

        /// <summary>
        /// Executes the delete command.
        /// </summary>
        public void DeleteDevice()
        {
            // The confirmation dialog and the deletion are both handled inside
            // DeleteDeviceCommand.
            IoC.Instance.Get<DeleteDeviceCommand>().ShowConfirmationDialogAndDeleteDevice(RMDevice);
        }

        /// <summary>
        /// Determines whether this device can be deleted.
        /// </summary>
        public bool CanDeleteDevice()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_MANAGE_DEVICES);
        }

        private void UpdateProfiles()
        {
            // Rebuilds Profiles from scratch, with one ProfileItem per entry in the offline
            // ProfilesInfo in array order, then applies live states and re-queries the commands. A
            // missing device, offline data, shell information or profile array leaves the list
            // empty.
            Profiles.Clear();
            RMDevice
                ?.OfflineData
                ?.ShellInformationData
                ?.ProfilesInfo
                ?.ForEach(AddProfileItem);
            LoadProfileStatesFromOnlineData();
            RaiseCanExecuteChanged();
        }

        private void RemoveUnlicensedProfiles()
        {
            // Keeps only profiles whose type the license checker accepts for this device, logging
            // once per profile checked as the filter runs. The filtered array replaces
            // ProfilesInfo.
            var list = RMDevice.OfflineData.ShellInformationData.ProfilesInfo?
                                  .Where(profile =>
                                  {
                                      Log.Debug(this, "Checking License");


                                      return _licenseChecker.RmHasLicenseForProfileType(profile.Type, RMDevice);
                                  });
            RMDevice.OfflineData.ShellInformationData.ProfilesInfo = list.ToArray();

            UpdateProfiles();
        }

        private BitmapImage DeserializeImage(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            // OnLoad caching reads the whole stream during EndInit, so the MemoryStream can be
            // disposed when the using block ends. Freeze makes the image usable from threads other
            // than the one that created it.
            var res = new BitmapImage();
            using (var mem = new System.IO.MemoryStream(data))
            {
                res.BeginInit();

                res.CacheOption = BitmapCacheOption.OnLoad;
                res.StreamSource = mem;
                res.EndInit();
                res.Freeze();
            }

            return res;
        }

        /// <summary>
        /// Updates the screenshot property from the screenshot byte array property
        /// </summary>
        private void UpdateScreenshot()
        {
            // Expects DeviceOnlineData to be non-null, which OnlineData_PropertyChanged checks
            // before calling. A null byte array clears the screenshot.
            if (RMDevice.OnlineData.DeviceOnlineData.Screenshot != null)
            {
                Screenshot = DeserializeImage(RMDevice.OnlineData.DeviceOnlineData.Screenshot);
            }
            else
            {
                Screenshot = null;
            }
        }

        private async Task UpdateCleanupNotificationBar()
        {
            // Hides the bar without querying the device when there is no online snapshot, when
            // cleanup is not supported, or when the reported status is Done, NotRequested or
            // Unknown. Any other reported status leads to a fresh query below.
            if (RMDevice.OnlineData.DeviceOnlineData == null)
            {
                CleanupNotificationText = string.Empty;
                ShowCleanupNotificationBar = false;
                return;
            }

            if (!RMDevice.OnlineData.Capabilities.SupportsCleanup())
            {
                CleanupNotificationText = string.Empty;
                ShowCleanupNotificationBar = false;
                return;
            }

            if (RMDevice?.OnlineData.DeviceOnlineData?.CleanupStatus == CleanupStatusOnlineDataEnum.Done || RMDevice?.OnlineData.DeviceOnlineData?.CleanupStatus == CleanupStatusOnlineDataEnum.NotRequested || RMDevice?.OnlineData.DeviceOnlineData?.CleanupStatus == CleanupStatusOnlineDataEnum.Unknown)
            {
                CleanupNotificationText = string.Empty;
                ShowCleanupNotificationBar = false;
                return;
            }

            // Runs without being awaited by OnlineData_PropertyChanged, so the text and visibility
            // are set only after this query completes.
            var cleanupStatus = await RMDeviceService.GetCleanupStatusAsync();

            // A failed query, or a fresh status other than Running, is reported as a failure;
            // a running cleanup shows its percentage.
            if (!cleanupStatus.IsSuccess || cleanupStatus.CurrentCleanupStatus != CleanupStatusOnlineDataEnum.Running)
            {
                if (string.IsNullOrEmpty(cleanupStatus.ErrorMessage))
                {
                    CleanupNotificationText = "Cleanup disk failed.";
                }
                else
                {
                    CleanupNotificationText = $"Cleanup disk failed. Error Message: {cleanupStatus.ErrorMessage}.";
                }
            }
            else
            {
                // For example, a percentage of 40 gives "Cleanup disk running. 40 %".
                CleanupNotificationText = $"Cleanup disk running. {cleanupStatus.Percentage} %";
            }
            ShowCleanupNotificationBar = true;
        }

        private bool RMHasCCLicense()
        {
            // False when there is no device; otherwise the license checker decides.
            return RMDevice != null && _licenseChecker.RmHasCCLicense(RMDevice);
        }

        private void ShowInvalidLicenseDialog()
        {
            var caption = "Incompatible license.";
            var message =
                "This function requires a VisuNet RM Shell CC License. Please enter a valid License in the RM Shell Settings.";
            MessageBoxService.ShowMessage(message, caption, MessageButton.OK, MessageIcon.Warning);
        }

        /// <summary>
        /// Forces the command to invalidate itself and check if it should execute or not.
        /// </summary>
        private void OnlineData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to a replaced DeviceOnlineData snapshot that is not null. A null
            // snapshot therefore leaves the last input flags, screenshot, license keys and cleanup
            // bar in place.
            if (e.PropertyName != nameof(XmlRMDeviceOnlineData.DeviceOnlineData))
            {
                return;
            }
            if (RMDevice.OnlineData.DeviceOnlineData == null)
            {
                return;
            }

            LoadProfileStatesFromOnlineData();

            // The device reports enabled states and the view model stores their negations; for
            // example, TouchEnabled true gives TouchDisabled false.
            TouchDisabled = !RMDevice.OnlineData.DeviceOnlineData.LocalInputState.TouchEnabled;
            MouseDisabled = !RMDevice.OnlineData.DeviceOnlineData.LocalInputState.MouseEnabled;
            KeyboardDisabled = !RMDevice.OnlineData.DeviceOnlineData.LocalInputState.KeyboardEnabled;
            LicenseKeys = RMDevice.OnlineData.DeviceOnlineData.LicenseKeys;
            UpdateScreenshot();
            // The property notifications and command refresh below run before this cleanup query
            // finishes.
            UpdateCleanupNotificationBar().FireAndForget();
            RaisePropertyChanged();
            RaiseCanExecuteChanged();
        }

        private void LoadProfileStatesFromOnlineData()
        {
            // With a state array, each profile whose Guid appears gets that state and each profile
            // with no matching Guid gets null. For profiles A, B and C with states for A and C, B
            // ends with null. Without a state array, every non-null profile is set to NotLoaded.
            if (RMDevice?.OnlineData.DeviceOnlineData?.ProfileStates is ProfileStateDataContract[] states)
            {
                // The Guids are collected first so that the second loop can test membership for
                // each profile with one set lookup.
                var knownConnectionStates = new HashSet<string>(states.Select(cs => cs.Guid));

                foreach (var connectionState in RMDevice.OnlineData.DeviceOnlineData.ProfileStates)
                {
                    var profile = Profiles.FirstOrDefault(p => p?.ReferencedProfile.Guid == connectionState.Guid);
                    if (profile != null)
                    {
                        profile.ProfileState = connectionState.ProfileState;
                    }
                }

                // Clear all unknown states
                foreach (var profile in Profiles.Where(profile => !knownConnectionStates.Contains(profile.ReferencedProfile.Guid)))
                {
                    profile.ProfileState = null;
                }
            }
            else
            {
                foreach (var profile in Profiles)
                {
                    if (profile != null)
                    {
                        profile.ProfileState = ProfileStateEnum.NotLoaded;
                    }
                }
            }

            // Announces the collection itself so that bindings on Profiles pick up the changed
            // item states.
            RaisePropertyChanged(nameof(Profiles));
        }

        private void InitiateAutoDownload()
        {
            // Downloads automatically only for a device that has never been synchronized and is
            // online now.
            if (RMDevice.OfflineData?.LastSynchronizationTime == null && IsDeviceOnline())
            {
                DownloadSingleDeviceData();
            }
        }

        public void NavigatedTo(NavigationEventArgs e)
        {
            // These subscriptions are paired with the removals in NavigatingFrom; without that
            // pairing, each visit would add another handler.
            RMDevice.OfflineData.PropertyChanged += OfflineData_PropertyChanged;
            RMDevice.OnlineData.PropertyChanged += OnlineData_PropertyChanged;
            // Clears any selection left from an earlier visit before the list is rebuilt.
            SelectedProfile = null;
            UpdateProfiles();
            // Resolved before InitiateAutoDownload, which passes it to the download dialog, and
            // before the final command refresh can enable device commands.
            RMDeviceService = _rmDeviceServiceLocator.GetInstance(RMDevice);
            ForceRefresh();
            InitiateAutoDownload();
            // Normal messages are currently not used in the device view, so we set the RefreshHighPriority to true,
            // so we don't have to refresh devices in the background.
            RMDevice.RefreshHighPriority = true;
            _messenger.Register<StatusChangedMessage>(this, StatusChanged);
            _messenger.Register<FactoryResetNotificationMessage>(this, FactoryResetStatusReportReceived);
            RaisePropertyChanged();
            RaiseCanExecuteChanged();
        }

        private void FactoryResetStatusReportReceived(FactoryResetNotificationMessage message)
        {
            if (message == null)
            {
                Log.Error(this, "FactoryResetNotificationMessage is null.");
                return;
            }

            // The messages cover all devices; only a message whose host name matches this device,
            // ignoring case, updates the text.
            if (string.Equals(message.RMDevice.HostName, RMDevice.HostName, StringComparison.OrdinalIgnoreCase))
            {
                var localizedStepName = string.Empty;

                try
                {
                    // The step name is looked up as a resource key made of a fixed prefix and the
                    // step's name. A missing entry or a lookup error leaves the name empty or
                    // null, and the text is still updated.
                    localizedStepName = Enums.ResourceManager.GetString("StatusReportStep_" + message.StatusReport.Step.Name);
                }
                catch (Exception ex)
                {
                    Log.Error(this, "Could not find localization for " + message.StatusReport.Step.Name, ex);
                }

                // For example, action type "X" at 40 percent on step 2 of 5 gives "X 40 % - Step:
                // (2/5)" followed by the localized step name.
                FactoryResetNotificationText = $"{message.ActionType} {message.StatusReport.Percent} % - Step: ({message.StatusReport.CurrentStep}/{message.StatusReport.TotalSteps}) {localizedStepName}";
            }
        }

        public void NavigatingFrom(NavigatingEventArgs e)
        {
            // Detaches what NavigatedTo attached and returns the device to normal refresh
            // priority. RMDeviceService is kept.
            RMDevice.OfflineData.PropertyChanged -= OfflineData_PropertyChanged;
            RMDevice.OnlineData.PropertyChanged -= OnlineData_PropertyChanged;
            RMDevice.RefreshHighPriority = false;
            _messenger.Unregister<StatusChangedMessage>(this, StatusChanged);
            _messenger.Unregister<FactoryResetNotificationMessage>(this, FactoryResetStatusReportReceived);
        }

        public void NavigatedFrom(NavigationEventArgs e)
        {
        }

        private void StatusChanged(StatusChangedMessage msg)
        {
            // Messages for other devices are ignored.
            if (msg.RmDevice == RMDevice)
            {
                if (msg.Status == ConnectionStatus.Online)
                {
                    // When the device reaches Online, a first automatic download may start as long
                    // as its service version is not too new. The factory-reset text goes back to
                    // its default for the next reset.
                    if (!VersionIsIncompatible(RMDevice.OnlineData.CurrentServiceVersion))
                    {
                        InitiateAutoDownload();
                    }
                    FactoryResetNotificationText = DataContractCopier.GetDeepCopy(defaultFactoryResetMessage);
                }
                RaisePropertyChanged();
                RaiseCanExecuteChanged();
            }
        }

        private async Task CloseProfileAsync(string uuid)
        {
            // Each device call below is followed by a request for an immediate refresh of this
            // device once the call has completed.
            await RMDeviceService.CloseProfileAsync(uuid);
            ForceRefresh();
        }

        private async Task OpenProfileAsync(string uuid)
        {
            await RMDeviceService.OpenProfileAsync(uuid);
            ForceRefresh();
        }

        private async Task SetLocalInputStateAsync(bool? mouse, bool? keyboard, bool? touch)
        {
            await RMDeviceService.SetLocalInputStateAsync(mouse, keyboard, touch);
            ForceRefresh();
        }

        /// <summary>
        /// Show a message box if the RM Shell version is newer than we support.
        /// </summary>
        /// <returns>True if a message was shown, false if the version is good.</returns>
        private bool CheckServiceVersionAndShowDialogIfIncompatible()
        {
            if (VersionIsIncompatible(RMDevice.OnlineData.CurrentServiceVersion))
            {
                ShowIncompatibleServiceVersionDialog();
                return true;
            }

            return false;
        }

        private bool CheckIfDownloadedLanroLinInfoIsIncompatibleAndShowDialog()
        {
            // Stops the action when the device now runs a different version than when its
            // information was downloaded.
            if (!RMDevice.IsDeviceSameVersionAsWhenRmInfoWasDownloaded())
            {
                MessageBoxService.Show(Strings.IncompatibleDownloadedData_Text, Strings.IncompatibleDownloadedData_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return true;
            }

            return false;
        }

        private bool VersionIsIncompatible(string version)
        {
            // Only major and minor count, and anything above 2.5 is incompatible: "2.6.1" becomes
            // 2.6 and gives true, while "2.5.9" becomes 2.5 and gives false. A null or empty
            // version counts as compatible, and a string that Version cannot parse throws.
            if (string.IsNullOrEmpty(version))
            {
                return false;
            }

            var maxServiceVersion = new Version("2.5");
            var serviceVersion = new Version(version);
            return new Version(serviceVersion.Major, serviceVersion.Minor) > maxServiceVersion;
        }

        private bool CheckifDeviceIsProtected()
        {
            // True only when the write filter is enabled in the current session; missing online or
            // filter data counts as not protected.
            if (RMDevice.OnlineData.DeviceOnlineData?.UnifiedWriteFilterOnlineData?.IsEnabledCurrentSession == true)
            {
                return true;
            }

            return false;
        }

        private void ShowDeviceProtectedMessageBox()
        {
            var caption = "Device protected";
            var message =
                "The Device is protected and the Write Filter is enabled. Please reboot the device and unprotect the drive by disabling the Write Filter.";
            MessageBoxService.ShowMessage(message, caption, MessageButton.OK, MessageIcon.Warning);
        }

        private void ShowIncompatibleServiceVersionDialog()
        {
            var caption = "Incompatible RM Shell Version";
            var message =
                "Incompatible RM Shell version detected. Some functionality may be degraded or disabled.\n\n" +
                "Please update VisuNet CC to the latest version.";
            MessageBoxService.ShowMessage(message, caption, MessageButton.OK, MessageIcon.Warning);
        }

        private bool CheckIfLicenseKeyIsDuplicatedAndShowMessageBoxIfSo()
        {
            if (RmHasDuplicatedLicenseKey())
            {
                ShowDuplicatedLicenseKeyMessageBox();
                return true;
            }

            return false;
        }

        private bool RmHasDuplicatedLicenseKey()
        {
            // A new checker is built from the project service on each call, so the check reflects
            // the project's devices at that moment.
            DuplicateLicenseChecker duplicateLicenseChecker = new DuplicateLicenseChecker(_projectService, RMDevice);
            return duplicateLicenseChecker.IsRMsLicenseIsUsedInAnotherDevice();
        }

        private void ShowDuplicatedLicenseKeyMessageBox()
        {
            var caption = "Duplicated license key detected.";
            var message =
                "Duplicated license key detected.  Some functionality may be degraded or disabled.\n\n" +
                "Please use a unique license key.";
            MessageBoxService.ShowMessage(message, caption, MessageButton.OK, MessageIcon.Warning);
        }

        private bool IsDeviceOnline()
        {
            // Only the exact Online status counts; statuses such as IncorrectPassword count as not
            // online.
            return RMDevice.Status == ConnectionStatus.Online;
        }

        private void ForceRefresh()
        {
            // Sends a message asking for an immediate refresh of this device; the refresh itself
            // is done by whatever handles RequestImmediateRefreshMessage.
            _messenger.Send(new RequestImmediateRefreshMessage(RMDevice));
        }

        private void RaiseCanExecuteChanged()
        {
            // Only commands in the commands set are re-queried.
            foreach (var command in commands)
            {
                command.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Returns a list containing all the devices in the same group as the aqcuired Device
        /// <example>
        /// RMs standing in a parent group are understood as not being part of any group 
        /// </example>
        /// </summary>
        private List<XmlRMDevice> GetAllDevicesInSameGroup()
        {
            // Copies the project's devices and keeps those whose ParentGroupId equals this
            // device's, which includes this device itself. When both values are null, devices
            // without a parent group match each other.
            var devicesToSearchIn = new List<XmlRMDevice>(_projectService.GetRmDevices());
            var devicesInSameGroup = new List<XmlRMDevice>();
            devicesToSearchIn.Where(x => x?.ParentGroupId == RMDevice?.ParentGroupId).ForEach(x => devicesInSameGroup.Add(x));
            return devicesInSameGroup;
        }

        #endregion Command Implementations

        private void AddProfileItem(ProfileInformation profile)
        {
            // Wraps one ProfileInformation in a new ProfileItem; UpdateProfiles calls this for
            // each entry, so items never carry over from a previous build.
            this.Profiles.Add(ProfileItem.Create(profile));
        }
    }
}
