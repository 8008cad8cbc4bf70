/*
 * Picks the online target devices that receive the golden master's configuration and builds the
 * cloned configurations from them. On load it fills the shared device list once from the project
 * service and shows only compatible online devices. On Next it downloads fresh offline data for
 * each selected device and stores the selection in the shared CloneDeviceModel. It then builds one
 * new configuration per target, records the profiles to edit, hands the new configurations to the
 * wizard as an upload action and clears the old configurations' synchronization times. The new
 * configurations left in SelectedDevicesForCloningNewConfig are what the password page works on.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Services;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetCC4.Wizards.CloneDevice.Model;
using VisuNetCC4.Wizards.Upload.Models;
using VisuNetServiceContracts;

namespace VisuNetCC4.Wizards.CloneDevice.Pages
{
    public class SelectTargetDeviceForCloningPageViewModel : PageViewModelBase, ISupportWizardNextCommand, ISupportWizardBackCommand
    {
        private CloneDeviceModel model;
        private ProjectService projectService;
        private DelegateCommand refreshCommand;
        public ObservableCollection<CloneDeviceItem> FilteredDevices { get; } = new ObservableCollection<CloneDeviceItem>();
        /// <summary>
        /// Devices the user has ticked; copied into the shared model on Back and Next and restored
        /// from it on load.
        /// </summary>
        public ObservableCollection<CloneDeviceItem> SelectedDevices { get; } = new ObservableCollection<CloneDeviceItem>();

        public SelectTargetDeviceForCloningPageViewModel()
        {
            ShowBackButton = true;
            ShowNextButton = true;
            ShowCancelButton = true;

            refreshCommand = new DelegateCommand(RefreshFilteredDevices, model != null);
        }

        public DelegateCommand RefreshCommand => refreshCommand;

        public override void OnInternalBack(object sender, EventArgs eventArgs)
        {
            // Saves the selection so that OnLoaded can restore it when the page is shown again.
            RefreshSelectedItems();
        }

        public override void OnInternalNext(object sender, EventArgs eventArgs)
        {
            // Runs the downloads on the thread pool and blocks until all finish, so every later
            // step works on the fresh offline data; a failed download surfaces here as an
            // AggregateException and the remaining steps do not run.
            Task.Run(() => DownloadOfflineData()).Wait();
            RefreshSelectedItems();
            CloneProcess();
            SetProfilesToEdit();
            SetActionModel();
            // This runs last because CloneProcess has already copied each old configuration's
            // LastSynchronizationTime into the new one, so clearing it on the old items leaves the
            // configurations about to be uploaded untouched.
            DeleteOldDeviceSettings();
        }

        public override void OnLoaded()
        {
            model = ((CloneDeviceWizardViewModel)Parent).CloneDeviceModel;
            projectService = IoC.Instance.Get<ProjectService>();

            // The device list is fetched only when it is empty, so returning to this page keeps
            // the items and their downloaded offline data from the earlier visit.
            if (model.AllAvailableDevices.Count <= 0)
            {
                projectService.GetRmDevices().ForEach(x => model.AllAvailableDevices.Add(new CloneDeviceItem(x)));
            }

            RefreshFilteredDevices();

            // Restores a selection made on an earlier visit; on the first visit the stored list is
            // empty and SelectedDevices is left as it is.
            if (model.SelectedDevicesForCloningOldConfig.Count > 0)
            {
                SelectedDevices.Clear();
                model.SelectedDevicesForCloningOldConfig.ForEach(x => SelectedDevices.Add(x));
            }
        }

        private void DeleteOldDeviceSettings()
        {
            model.SelectedDevicesForCloningOldConfig.ForEach(x => x.ReferencedDevice.OfflineData.LastSynchronizationTime = null);
        }

        /// <summary>
        /// Starts one offline-data request per selected device and awaits them together, so the
        /// devices are queried concurrently. Results are written back by index because the task
        /// array and the device array share the same order. Each result replaces the device's whole
        /// OfflineData object.
        /// </summary>
        private async Task DownloadOfflineData()
        {
            var rmDeviceServiceLocator = IoC.Instance.Get<RmDeviceServiceLocator>();
            var selectedDevicesArray = SelectedDevices.ToArray();

            var offlineDataTasks = new Task<XmlRMDeviceOfflineData>[selectedDevicesArray.Length];

            for (int i = 0; i < selectedDevicesArray.Length; i++)
            {
                var service = rmDeviceServiceLocator.GetInstance(selectedDevicesArray[i].ReferencedDevice);
                offlineDataTasks[i] = service.GetXMLRMDeviceOfflineDataAsync();
            }

            await Task.WhenAll(offlineDataTasks);

            for (int i = 0; i < offlineDataTasks.Length; i++)
            {
                selectedDevicesArray[i].ReferencedDevice.OfflineData = offlineDataTasks[i].Result;
            }
        }

        /// <summary>
        /// Keeps a device only if it is online, its current service version equals the golden
        /// master's last known service version ignoring case, and its serial differs from the
        /// golden master's. For example, with the golden master at "2.1", an online device
        /// reporting "2.1" with another serial is listed. A device reporting "2.0", an offline
        /// device and the golden master itself are not.
        /// </summary>
        private void RefreshFilteredDevices()
        {
            FilteredDevices.Clear();

            model.AllAvailableDevices
                .Where(x => x.OnlineStatus == ConnectionStatus.Online
                        && string.Equals(x.ReferencedDevice.OnlineData.CurrentServiceVersion, model.GoldenMaster.ReferencedDevice.OfflineData.LastServiceVersion, StringComparison.OrdinalIgnoreCase)
                        && !string.Equals(x.Serial, model.GoldenMaster.Serial, StringComparison.OrdinalIgnoreCase))
                .ForEach(x => FilteredDevices.Add(x));
        }

        /// <summary>
        /// Replaces the stored selection with the current one, keeping the same item objects, so
        /// their ReferencedDevice holds the freshly downloaded data.
        /// </summary>
        private void RefreshSelectedItems()
        {
            model.SelectedDevicesForCloningOldConfig.Clear();
            SelectedDevices.ForEach(x => model.SelectedDevicesForCloningOldConfig.Add(x));
        }

        private void SetActionModel()
        {
            // The upload action covers the referenced devices of the new configurations, one per
            // selected target.
            Parent.ActionModel = new ActionUploadModel(model.SelectedDevicesForCloningNewConfig.Select(x => x.ReferencedDevice).ToList(), "Upload Settings");
        }

        /// <summary>
        /// Builds one new configuration per selected target, in selection order. With device
        /// settings cloned, it starts from a copy of the golden master with the target's own
        /// identity and shell data put back; otherwise it starts from a copy of the target. With
        /// profiles cloned, the profiles and auto-connect entries are then replaced by those of the
        /// selected profiles. With two targets and both flags on, the result is two golden-master
        /// copies, each keeping its target's host name, port and password hash.
        /// </summary>
        private void CloneProcess()
        {
            bool isCloneDeviceSettingsEnabled = model.IsCloneDeviceSettingsEnabled;
            bool isCloneProfilesEnabled = model.IsCloneProfilesEnabled;

            model.SelectedDevicesForCloningNewConfig.Clear();
            foreach (var oldConfig in model.SelectedDevicesForCloningOldConfig)
            {
                CloneDeviceItem newConfig = null;

                if (isCloneDeviceSettingsEnabled)
                {
                    newConfig = DataContractCopier.GetDeepCopy(model.GoldenMaster);
                    KeepOldNeededConfig(newConfig, oldConfig);
                }
                else
                {
                    newConfig = DataContractCopier.GetDeepCopy(oldConfig);
                }

                if (isCloneProfilesEnabled)
                {
                    CloneProfiles(newConfig, DataContractCopier.GetDeepCopy(model.GoldenMaster), model.SelectedProfiles);
                }

                model.SelectedDevicesForCloningNewConfig.Add(newConfig);
            }
        }

        /// <summary>
        /// Puts back onto a golden-master copy what belongs to the target rather than to the
        /// template: its identity and connection data, service version, synchronization time,
        /// online data, and shell information such as computer name, serial, licence keys, network
        /// adapters, touch-screen choices and theme. Every value except OnlineData goes through the
        /// copier.
        /// </summary>
        private void KeepOldNeededConfig(CloneDeviceItem newConfig, CloneDeviceItem oldConfig)
        {
            newConfig.ReferencedDevice.HostName = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.HostName);
            newConfig.ReferencedDevice.Name = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.Name);
            newConfig.ReferencedDevice.ParentGroupId = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.ParentGroupId);
            newConfig.ReferencedDevice.PasswordHash = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.PasswordHash);
            newConfig.ReferencedDevice.Port = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.Port);

            newConfig.ReferencedDevice.OfflineData.LastServiceVersion = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.LastServiceVersion);
            newConfig.ReferencedDevice.OfflineData.LastSynchronizationTime = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.LastSynchronizationTime);
            newConfig.ReferencedDevice.OnlineData = oldConfig.ReferencedDevice.OnlineData;

            // ShellInformationData Node
            newConfig.ReferencedDevice.OfflineData.ShellInformationData.ShellVersion = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.ShellInformationData.ShellVersion);
            newConfig.ReferencedDevice.OfflineData.ShellInformationData.ComputerName = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.ShellInformationData.ComputerName);
            newConfig.ReferencedDevice.OfflineData.ShellInformationData.ComputerDescription = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.ShellInformationData.ComputerDescription);
            newConfig.ReferencedDevice.OfflineData.ShellInformationData.LicenseKeys = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.ShellInformationData.LicenseKeys);
            newConfig.ReferencedDevice.OfflineData.ShellInformationData.SerialNumber = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.ShellInformationData.SerialNumber);
            newConfig.ReferencedDevice.OfflineData.ShellInformationData.ShellVersion = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.ShellInformationData.ShellVersion);
            newConfig.ReferencedDevice.OfflineData.ShellInformationData.NetworkAdapterInfo = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.ShellInformationData.NetworkAdapterInfo);
            newConfig.ReferencedDevice.OfflineData.ShellInformationData.PrimaryDnsSuffix = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.ShellInformationData.PrimaryDnsSuffix);
            newConfig.ReferencedDevice.OfflineData.ShellInformationData.ImageVersion = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.ShellInformationData.ImageVersion);
            newConfig.ReferencedDevice.OfflineData.ShellInformationData.CurrentUser = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.ShellInformationData.CurrentUser);

            newConfig.ReferencedDevice.OfflineData.ShellInformationData.GlobalSettings.AvailableTouchTypes = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.ShellInformationData.GlobalSettings.AvailableTouchTypes);
            newConfig.ReferencedDevice.OfflineData.ShellInformationData.GlobalSettings.SelectedTouchScreen = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.ShellInformationData.GlobalSettings.SelectedTouchScreen);
            newConfig.ReferencedDevice.OfflineData.ShellInformationData.GlobalSettings.SelectedTouchScreenView = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.ShellInformationData.GlobalSettings.SelectedTouchScreenView);
            newConfig.ReferencedDevice.OfflineData.ShellInformationData.Theme = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.ShellInformationData.Theme);

            // The version compared is the target's, copied in above. At "2.1" or later, such as
            // "2.3", the target's default certificate path becomes the certificate path; at "2.0"
            // the golden master's path stays. Version.Parse throws if the string is null or not a
            // version.
            if (System.Version.Parse(newConfig.ReferencedDevice.OfflineData.LastServiceVersion) >= new Version(2, 1))
            {
                newConfig.ReferencedDevice.OfflineData.ShellInformationData.SecureTunnelServerInformation.CertificatePath = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.ShellInformationData.SecureTunnelServerInformation.DefaultCertificatePath);
            }

            newConfig.ReferencedDevice.OfflineData.ShellInformationData.AppsInformation = new System.Collections.Generic.List<AppInformation>();
            // The target keeps its own profiles here; CloneProfiles replaces them afterwards when
            // profile cloning is on.
            newConfig.ReferencedDevice.OfflineData.ShellInformationData.ProfilesInfo = DataContractCopier.GetDeepCopy(oldConfig.ReferencedDevice.OfflineData.ShellInformationData.ProfilesInfo);
        }

        /// <summary>
        /// Gives the new configuration the selected profiles and rebuilds its auto-connect list
        /// from the golden master's entries whose UUID matches a selected profile's Guid, ignoring
        /// case. A backup link is kept only when auto-connect is on and the backup profile is also
        /// selected; otherwise an enabled backup is switched off and its UUID cleared. For example,
        /// with A and B selected, an entry for A backed up by B is copied as is, one for A backed
        /// up by C loses its backup, and one for C is dropped.
        /// </summary>
        private void CloneProfiles(CloneDeviceItem newConfig, CloneDeviceItem goldenMaster, System.Collections.Generic.List<ProfileItem> selectedProfiles)
        {
            newConfig.ReferencedDevice.OfflineData.ShellInformationData.ProfilesInfo = DataContractCopier.GetDeepCopy(selectedProfiles.Select(x => x.ReferencedProfile).ToArray());
            newConfig.ReferencedDevice.OfflineData.ShellInformationData.AutoConnectionInformation = new System.Collections.Generic.List<AutoConnectInformation>();

            foreach (var selectedProfile in selectedProfiles)
            {
                foreach (var autoConnectInformation in goldenMaster.ReferencedDevice.OfflineData.ShellInformationData.AutoConnectionInformation)
                {
                    bool hasPrimaryConnectionInSelectedProfiles = false;
                    bool hasSecondaryConnectionInSelectedProfiles = false;

                    if (string.Equals(selectedProfile.ReferencedProfile.Guid, autoConnectInformation.UUID, StringComparison.OrdinalIgnoreCase))
                    {
                        hasPrimaryConnectionInSelectedProfiles = true;

                        if (autoConnectInformation.AutoConnectEnabled && !string.IsNullOrEmpty(autoConnectInformation.BackupConnectionUUID))
                        {
                            foreach (var item in selectedProfiles)
                            {
                                if (string.Equals(item.ReferencedProfile.Guid, autoConnectInformation.BackupConnectionUUID, StringComparison.OrdinalIgnoreCase))
                                {
                                    hasSecondaryConnectionInSelectedProfiles = true;
                                }
                            }
                        }
                    }

                    if (hasPrimaryConnectionInSelectedProfiles)
                    {
                        var addedAutoConnectInformation = DataContractCopier.GetDeepCopy(autoConnectInformation);

                        if (!hasSecondaryConnectionInSelectedProfiles && addedAutoConnectInformation.BackupConnectionEnabled)
                        {
                            addedAutoConnectInformation.BackupConnectionEnabled = false;
                            addedAutoConnectInformation.BackupConnectionUUID = string.Empty;
                        }

                        newConfig.ReferencedDevice.OfflineData.ShellInformationData.AutoConnectionInformation.Add(addedAutoConnectInformation);
                    }
                }
            }
        }

        /// <summary>
        /// Records the Guid of every selected profile in NotEditedProfiles, replacing any earlier
        /// list; with profile cloning off the source page cleared the selection, so the list ends
        /// up empty.
        /// </summary>
        private void SetProfilesToEdit()
        {
            model.NotEditedProfiles.Clear();
            model.SelectedProfiles.ForEach(x => model.NotEditedProfiles.Add(x.ReferencedProfile.Guid));
        }

        /// <summary>
        /// Next needs at least one selected target and the model loaded by OnLoaded.
        /// </summary>
        public bool CanGoForward => SelectedDevices.Count > 0 && model != null;

        public void OnGoForward(CancelEventArgs e)
        {
        }

        public bool CanGoBack => model != null;

        public void OnGoBack(CancelEventArgs e)
        {
        }
    }
}
