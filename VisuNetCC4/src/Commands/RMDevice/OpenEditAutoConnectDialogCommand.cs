/*
 * Loads the auto-connect entry for one profile from the device's offline shell data into a dialog
 * view model, and writes the edited values back when the dialog returns OK. Entries are keyed by
 * the profile's GUID. When no entry exists, a new one is made but added to the list only after OK.
 * Accepting always marks the device dirty, even when nothing was changed.
 */
namespace VisuNetCC4.Commands.RMDevice
{
    using System.Collections.Generic;
    using System.Linq;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.POCO;
    using VisuNetCC4.Models;
    using VisuNetCC4.ProfileDialogs;
    using VisuNetCC4.Properties;
    using VisuNetCC4.Views.RMDevices.DataTypes;
    using VisuNetServiceContracts;

    /// <summary>
    /// Edits how the device connects a profile by itself: at start, with retries, and with
    /// another profile as backup. The settings are kept in the device's offline data.
    /// </summary>
    internal class OpenEditAutoConnectDialogCommand
    {
        private readonly IDialogService _dialogService;
        private readonly XmlRMDevice _device;
        private readonly ProfileItem _profile;

        public OpenEditAutoConnectDialogCommand(IDialogService dialogService, XmlRMDevice device, ProfileItem profile)
        {
            _dialogService = dialogService;
            _device = device;
            _profile = profile;
        }

        public void Execute()
        {
            var shell = _device.OfflineData.ShellInformationData;
            var uuid = _profile.ReferencedProfile.Guid;
            // Creates and stores an empty list when the shell data has none, so the later Add has
            // a target; this happens even if the dialog is cancelled.
            var list = shell.AutoConnectionInformation ?? (shell.AutoConnectionInformation = new List<AutoConnectInformation>());
            var info = list.FirstOrDefault(i => i.UUID == uuid) ?? new AutoConnectInformation { UUID = uuid };

            var vm = ViewModelSource.Create<AutoConnectViewModel>();
            // The profile being edited is left out of its own backup choices.
            vm.BackupConnectionOptions = shell.ProfilesInfo.Where(p => p.Guid != uuid).Select(p => new BackupConnectionOption { Name = p.Name, UUID = p.Guid }).ToList();
            // If the stored backup GUID matches none of the other profiles, nothing is selected,
            // and saving then stores null.
            vm.SelectedBackupConnection = vm.BackupConnectionOptions.FirstOrDefault(o => o.UUID == info.BackupConnectionUUID);
            vm.AutoConnectEnabled = info.AutoConnectEnabled;
            vm.AutoConnectCountDown = info.AutoConnectCountDown;
            vm.BackupConnectionEnabled = info.BackupConnectionEnabled;
            vm.BackupConnectionCountdown = info.BackupConnectionCountdown;
            // A retry count of 0 means retry is off.
            vm.EnableRetry = info.RetryCount > 0;
            vm.RetryCount = info.RetryCount;
            vm.RetryCountdown = info.RetryCountdown;

            if (_dialogService.ShowDialog(MessageButton.OKCancel, Strings.AutoConnect_Title, nameof(AutoConnectView), vm) != MessageResult.OK)
            {
                return;
            }

            info.AutoConnectEnabled = vm.AutoConnectEnabled;
            info.AutoConnectCountDown = vm.AutoConnectCountDown;
            info.BackupConnectionEnabled = vm.BackupConnectionEnabled;
            info.BackupConnectionUUID = vm.SelectedBackupConnection?.UUID;
            info.BackupConnectionCountdown = vm.BackupConnectionCountdown;
            // Turning retry off stores 0, which reads back as disabled the next time the dialog
            // opens.
            info.RetryCount = vm.EnableRetry ? vm.RetryCount : 0;
            info.RetryCountdown = vm.RetryCountdown;
            // Contains is true only when the entry came from the list; a newly made entry is added
            // here.
            if (!list.Contains(info))
            {
                list.Add(info);
            }

            _device.IsDirty = true;
        }
    }
}
