namespace VisuNetCC4.Commands.RMDevice
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using DevExpress.Mvvm;
    using LanroLin.FactoryReset.Shared.Services;
    using VisuNetCC4.Infrastructure;
    using VisuNetCC4.Models;
    using VisuNetCC4.Properties;
    using VisuNetCC4.Views.RMDevices;
    using VisuNetCC4.Views.RMDevices.SettingsDialogs;
    using VisuNetServiceContracts;
    using VisuNetServiceContracts.DataTypes;

    /// <summary>
    /// Edits the system settings kept in the device's offline data. The dialog works on copies of
    /// the settings; OK keeps them, marks the device dirty and raises Executed. Nothing is sent to
    /// the device here.
    /// </summary>
    public class EditSystemSettingsCommand : IDelegateCommand
    {
        private readonly IDialogService _dialogService;
        private readonly XmlRMDevice _device;
        private readonly DeviceViewModel _deviceViewModel;

        public EditSystemSettingsCommand(IDialogService dialogService, XmlRMDevice device, DeviceViewModel deviceViewModel)
        {
            _dialogService = dialogService;
            _device = device;
            _deviceViewModel = deviceViewModel;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Raised after OK has kept the settings.
        /// </summary>
        public event Action Executed;

        public bool CanExecute(object parameter)
        {
            // The settings come from a download, shown by a shell version; a running download
            // would replace them.
            return !_deviceViewModel.DownloadDataRunning && !string.IsNullOrWhiteSpace(_device.OfflineData.ShellInformationData?.ShellVersion);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Execute(object parameter)
        {
            // The view model edits the contracts it is given, so it gets copies: Cancel leaves the
            // device as it was.
            var settings = DataContractCopier.GetDeepCopy(_device.OfflineData.ShellInformationData);
            var vm = DeviceSystemSettingsViewModel.Create(_dialogService, _device);
            vm.ComputerName = settings.ComputerName;
            vm.ComputerDescription = settings.ComputerDescription;
            vm.PrimaryDnsSuffix = settings.PrimaryDnsSuffix;
            vm.GlobalSettingsData = settings.GlobalSettings;
            vm.ProxySettingsData = settings.ProxySettings;
            vm.MouseSettingsData = settings.MouseSettings;
            vm.KeyboardSettingsData = settings.KeyboardSettings;
            vm.VisunetCCSettingsData = settings.VisunetCCSettings;
            vm.SecuritySettingsData = settings.SecuritySettings;
            vm.NetworkAdapterInfo = (settings.NetworkAdapterInfo ?? new NetworkAdapterInformation[0]).Select(a => new NetworkAdapterInformationViewModel(a)).ToArray();
            vm.IsDesktopSharingEnabled = settings.DesktopSharingEnabled;
            vm.DesktopSharingShareDisplay = settings.DesktopSharingScreen;
            vm.DesktopSharingPasswordEncrypted = Convert.FromBase64String(settings.DesktopSharingPassword ?? string.Empty);
            vm.AvailableDisplays = settings.AvailableDisplays;
            // Devices before protocol 2.1 have no secure tunnel; the view model reads one all the
            // same.
            vm.SecureTunnelServerData = settings.SecureTunnelServerInformation ?? new SecureTunnelServerDataContract { CertificateList = new List<CertificateListItem>() };
            vm.ThemeData = settings.Theme;
            vm.Licenses = new ObservableCollection<string>(settings.LicenseKeys ?? new string[0]);

            // OK keeps the dialog open while a value is invalid.
            var okCommand = new UICommand { Id = MessageResult.OK, Caption = Strings.DialogButton_Okay, IsDefault = true, Command = new DelegateCommand<CancelEventArgs>(e => e.Cancel = !IsValid(vm)) };
            var cancelCommand = new UICommand { Id = MessageResult.Cancel, Caption = Strings.DialogButton_Cancel, IsCancel = true };
            if (_dialogService.ShowDialog(new[] { okCommand, cancelCommand }, string.Format(Strings.SystemSettings_Title, $"{_device.HostName}:{_device.Port}"), nameof(DeviceSystemSettingsDialog), vm) != okCommand)
            {
                return;
            }

            Keep(vm);
            _device.IsDirty = true;
            Executed?.Invoke();
        }

        /// <summary>
        /// Validates both checked values; validating the Previs PIN also stores its hash in the
        /// copied global settings.
        /// </summary>
        private static bool IsValid(DeviceSystemSettingsViewModel vm)
        {
            var computerNameError = vm[nameof(vm.ComputerName)];
            var previsPinError = vm[nameof(vm.PrevisPin)];
            return string.IsNullOrEmpty(computerNameError) && string.IsNullOrEmpty(previsPinError);
        }

        private void Keep(DeviceSystemSettingsViewModel vm)
        {
            var shell = _device.OfflineData.ShellInformationData;
            shell.ComputerName = vm.ComputerName;
            shell.ComputerDescription = vm.ComputerDescription;
            shell.PrimaryDnsSuffix = vm.PrimaryDnsSuffix;
            shell.GlobalSettings = vm.GlobalSettingsData;
            shell.ProxySettings = vm.ProxySettingsData;
            shell.MouseSettings = vm.MouseSettingsData;
            shell.KeyboardSettings = vm.KeyboardSettingsData;
            shell.VisunetCCSettings = vm.VisunetCCSettingsData;
            shell.SecuritySettings = vm.SecuritySettingsData;
            // The view model keeps a typed factory-reset password in plain text; the device gets a
            // salted hash, as the clone wizard gives it.
            if (!string.IsNullOrEmpty(vm.FactoryResetPasswordPlain) && vm.FactoryResetPasswordPlain != DeviceSystemSettingsViewModel.PASSWORD_PLACEHOLDER)
            {
                shell.SecuritySettings.FactoryResetSalt = FactoryResetPasswordService.GenerateSalt();
                shell.SecuritySettings.FactoryResetPassword = FactoryResetPasswordService.HashPassword(vm.FactoryResetPasswordPlain, shell.SecuritySettings.FactoryResetSalt);
            }

            shell.NetworkAdapterInfo = vm.NetworkAdapterInfo.Select(a => a.Adapter).ToArray();
            shell.DesktopSharingEnabled = vm.IsDesktopSharingEnabled;
            shell.DesktopSharingScreen = vm.DesktopSharingShareDisplay;
            shell.DesktopSharingPassword = Convert.ToBase64String(vm.DesktopSharingPasswordEncrypted);
            shell.AvailableDisplays = vm.AvailableDisplays;
            shell.SecureTunnelServerInformation = vm.SecureTunnelServerData;
            shell.Theme = vm.ThemeData;
            shell.LicenseKeys = vm.Licenses.ToArray();
        }
    }
}
