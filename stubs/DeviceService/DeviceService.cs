// Stand-in for the device's WCF service: the three contracts of 009, answered from the state in Device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Threading.Tasks;
using LanroLin.FactoryReset.Shared.Models.AutoRunScript;
using VisuNetCC4.Shared.Helper;
using VisuNetServiceContracts;
using VisuNetServiceContracts.DataContracts;
using VisuNetServiceContracts.DataTypes;

namespace DeviceService
{
    /// <summary>
    /// Answers each contract call from the shared static state in Device. Every read and change
    /// takes Device.Sync through Locked, so concurrent sessions do not interleave. Calls that would
    /// act on a real device only append a text line through Device.Record. GetImageHistoryAsync and
    /// GetFactoryResetLogAsync later return just the recorded lines that contain PerformUpdate or
    /// FactoryReset. Maintenance mode is owned by the WCF session id. Uploads are accepted only for
    /// the Administrator user with the stored password hash and a path from Update to Logo; they
    /// fill the file lists that DirFileAsync, PerformUpdateAsync and the theme lists read.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class DeviceService : ILanroLin4Service, ILanroLin4MaintenanceService, ILanroLin5UploadService
    {
        private static string Session => OperationContext.Current?.SessionId ?? string.Empty;

        private static T Locked<T>(Func<T> read)
        {
            lock (Device.Sync)
            {
                return read();
            }
        }

        private static bool Locked(Action write) => Locked(() =>
        {
            write();
            return true;
        });

        private static bool Done(string action) => Locked(() => Device.Record(action));

        private static void SetProfiles(Func<string, bool> which, ProfileStateEnum state) => Locked(() =>
        {
            foreach (var uuid in Device.ProfileStates.Keys.Where(which).ToList())
            {
                Device.ProfileStates[uuid] = state;
            }
        });

        // ILanroLin4Service

        public async Task<int> IsAliveAsync() => 1;

        public async Task<LanroLinInformation> GetLanroLinInformationAsync() => Locked(() =>
        {
            Device.Settings.Theme ??= new ThemeDataContract();
            Device.Settings.Theme.AvailableWallpapers = Device.FilesAt((int)PathTypeEnum.Wallpaper).Keys.ToList();
            Device.Settings.Theme.AvailableLogos = Device.FilesAt((int)PathTypeEnum.Logo).Keys.ToList();
            return Device.Settings;
        });

        public async Task<DeviceOnlineData> GetDeviceOnlineDataAsync() => Locked(Device.GetOnlineData);

        public async Task<string> GetServiceVersionAsync() => Device.ServiceVersion;

        public async Task<ServiceInformation[]> GetServiceInterfacesAsync() => OperationContext.Current.Host.Description.Endpoints
            .Select(e => new ServiceInformation { Interface = e.Contract.Name, Path = e.Address.Uri.ToString() }).ToArray();

        public async Task<string> GetServiceHostUriAsync() => OperationContext.Current.Host.BaseAddresses[0].ToString();

        /// <summary>
        /// One window per connected profile (WindowInformation carries no data members).
        /// </summary>
        public async Task<WindowInformation[]> GetOpenWindowsAsync() =>
            Locked(() => Device.ProfileStates.Values.Where(s => s == ProfileStateEnum.Connected).Select(s => new WindowInformation()).ToArray());

        public async Task<string> GetImageHistoryAsync() => Locked(() => string.Join(Environment.NewLine, Device.Actions.Where(a => a.Contains("PerformUpdate"))));

        public async Task<byte[]> GetScreenshotAsync(int display, int resolutionX, int resolutionY) =>
            Locked(() => display >= 0 && display < (Device.Settings.AvailableDisplays?.Count ?? 1) ? Device.Screenshot(resolutionX, resolutionY) : new byte[0]);

        public async Task<AutoConnectInformation[]> GetAutoConnectInformationAsync() => Locked(() => Device.Settings.AutoConnectionInformation?.ToArray());

        public async Task<List<string>> GetCertificateStoreNamesAsync(StoreLocation storeLocation = StoreLocation.LocalMachine) =>
            Enum.GetNames(typeof(StoreName)).ToList();

        public async Task<List<string>> GetCertificatesInStoreAsync(string storeName, StoreLocation storeLocation = StoreLocation.LocalMachine) =>
            Locked(() => Device.Certificates.Where(c => c.StartsWith($"{storeLocation}\\{storeName}\\")).Select(c => c.Split(new[] { '\\' }, 3)[2]).ToList());

        public async Task<List<ProfileStateDataContract>> GetProfileStates() => Locked(Device.GetProfileStates).ToList();

        public async Task OpenProfile(string uuid) => SetProfiles(p => p == uuid, ProfileStateEnum.Connected);

        public async Task CloseProfile(string uuid) => SetProfiles(p => p == uuid, ProfileStateEnum.Disconnected);

        public async Task<bool> SetLocalInputStateAsync(bool? mouseEnabled, bool? keyboardEnabled, bool? touchscreenEnabled) => Locked(() =>
        {
            var input = Device.LocalInput;
            Device.LocalInput = new LocalInputState
            {
                MouseEnabled = mouseEnabled ?? input.MouseEnabled,
                KeyboardEnabled = keyboardEnabled ?? input.KeyboardEnabled,
                TouchEnabled = touchscreenEnabled ?? input.TouchEnabled
            };
        });

        public async Task ShowNotificationAsync(string title, string text) => Done($"ShowNotification: {title}: {text}");

        public async Task OpenTaskSwitcherAsync() => Done("OpenTaskSwitcher");

        public async Task<string> GetImageTxtContentAsync() => Locked(() => $"ImageVersion={Device.Settings.ImageVersion}\r\nImageDescription={Device.Settings.ImageDescription}");

        public async Task<string> GetFactoryResetLogAsync() => Locked(() => string.Join(Environment.NewLine, Device.Actions.Where(a => a.Contains("FactoryReset"))));

        /// <summary>
        /// An empty string is success, anything else the error.
        /// </summary>
        public async Task<string> StartCleanup() => Locked(() =>
        {
            if (Device.GetCleanupReport().CurrentCleanupStatus == CleanupStatusOnlineDataEnum.Running)
            {
                return "Cleanup is already running.";
            }

            Device.Cleanup = CleanupStatusOnlineDataEnum.Running;
            Device.CleanupStarted = DateTime.Now;
            return string.Empty;
        });

        public async Task<string> StopCleanup() => Locked(() =>
        {
            if (Device.GetCleanupReport().CurrentCleanupStatus != CleanupStatusOnlineDataEnum.Running)
            {
                return "Cleanup is not running.";
            }

            Device.Cleanup = CleanupStatusOnlineDataEnum.Canceled;
            return string.Empty;
        });

        public async Task<CleanupStatusReport> GetCleanupStatus() => Locked(Device.GetCleanupReport);

        public async Task<List<string>> DirFileAsync(int path) => Locked(() => Device.FilesAt(path).Keys.ToList());

        /// <summary>
        /// The uploaded image as it is (not scaled); empty when there is none.
        /// </summary>
        public async Task<byte[]> GetImageThumbnailAsync(string fileName, int path, int resolutionX, int resolutionY) =>
            Locked(() => Device.FilesAt(path).TryGetValue(fileName ?? string.Empty, out var data) ? data : new byte[0]);

        // ILanroLin4MaintenanceService

        /// <summary>
        /// Refused while another session holds maintenance mode that has not timed out (timeout in
        /// seconds, 0 = none), unless forced.
        /// </summary>
        public async Task<EnterMaintenanceModeResponse> EnterMaintenanceModeAsync(int timeout, bool force = false) => Locked(() =>
        {
            if (Device.InMaintenanceMode && !force && Device.MaintenanceSession != Session)
            {
                return EnterMaintenanceModeResponse.FailedBecauseAlreadyInMaintenanceMode;
            }

            Device.SetMaintenance(Session, timeout);
            return EnterMaintenanceModeResponse.Successful;
        });

        public async Task ForceMaintenanceModeAsync() => Locked(() => Device.SetMaintenance(Session, Device.MaintenanceTimeoutSeconds));

        public async Task MaintenanceModeKeepAliveAsync() => Locked(Device.KeepMaintenanceAlive);

        public async Task LeaveMaintenanceModeAsync() => Locked(() => Device.Maintenance = MaintenanceModeServiceState.Normal);

        public async Task<bool> IsUpdateShareAvailableAsync() => Locked(() => Device.UpdateShareEnabled);

        public async Task<bool> SetUpdateShareEnableAsync(bool enable) => Locked(() =>
        {
            Device.UpdateShareEnabled = enable;
            Device.Record($"SetUpdateShareEnable: {enable}");
        });

        public async Task<bool> PerformUpdateAsync(string filename)
        {
            var callback = OperationContext.Current.GetCallbackChannel<ILanroLin4MaintenanceServiceCallback>();
            var name = Path.GetFileName(filename ?? string.Empty);
            if (!Locked(() => Device.FilesAt((int)PathTypeEnum.Update).ContainsKey(name)))
            {
                callback.OnUpdateStatusChanged($"Update file {name} not found.", true, true);
                return false;
            }

            callback.OnUpdateStatusChanged($"Installing {name}...", false, false);
            await Task.Delay(1000);
            Done($"PerformUpdate: {name}");
            callback.OnUpdateStatusChanged("Update installed.", true, false);
            return true;
        }

        public async Task<bool> RemoveOldFirmwareFilesAsync() => Locked(() => Device.FilesAt((int)PathTypeEnum.Update).Clear());

        public async Task<string> ExecuteCmdAsync(string cmd)
        {
            Done($"ExecuteCmd: {cmd}");
            return string.Empty;
        }

        public async Task<bool> SetAutoConnectInformationAsync(AutoConnectInformation[] autoConnectSettings) =>
            Locked(() =>
            {
                Device.Settings.AutoConnectionInformation = autoConnectSettings?.ToList();
            });

        public async Task<bool> SetLanroLinInformationAsync(LanroLinInformation information, RequiredRestartMode restartMode = RequiredRestartMode.NoRestartRequired) => Locked(() =>
        {
            Device.SetSettings(information);
            Device.Record($"SetLanroLinInformation: {information.ComputerName}, {restartMode}");
        });

        public async Task<bool> CloseWindowAsync(WindowInformation title) => Locked(() =>
        {
            var open = Device.ProfileStates.FirstOrDefault(p => p.Value == ProfileStateEnum.Connected).Key;
            SetProfiles(p => p == open, ProfileStateEnum.Disconnected);
            return open != null;
        });

        public async Task<bool> CloseAllWindowsAsync()
        {
            SetProfiles(p => true, ProfileStateEnum.Disconnected);
            return true;
        }

        public async Task<bool> RestartLanroLinAsync() => await CloseAllWindowsAsync() && Done("RestartLanroLin");

        public async Task<bool> RestartDeviceAsync() => await CloseAllWindowsAsync() && Done("RestartDevice");

        public async Task<bool> ShutdownDeviceAsync() => Done("ShutdownDevice");

        /// <summary>
        /// The password arrives as plain text; the settings keep it encrypted, as the program writes
        /// it there, and the login hash follows from them.
        /// </summary>
        public async Task<bool> SetPasswordAsync(UserEnum user, string newPassword) => Locked(() =>
        {
            var security = Device.Settings.SecuritySettings ??= new SecuritySettingsDataContract();
            var encrypted = Convert.ToBase64String(AesEncryption.EncryptStringToBytes(newPassword));
            if (user == UserEnum.Administrator)
            {
                security.AdministratorPassword = encrypted;
            }
            else if (user == UserEnum.Engineer)
            {
                security.EngineerPassword = encrypted;
            }

            return user == UserEnum.Administrator || user == UserEnum.Engineer;
        });

        public async Task<bool> ImportCertificateAsync(byte[] certBytes, string storeName, string password = "", StoreLocation storeLocation = StoreLocation.LocalMachine)
        {
            try
            {
                var subject = new X509Certificate2(certBytes, password).Subject;
                return Locked(() => Device.Certificates.Add($"{storeLocation}\\{storeName}\\{subject}"));
            }
            catch (CryptographicException)
            {
                return false;
            }
        }

        public async Task<bool> SetWriteFilterAndRestartDeviceAsync(bool enableWriteFilter) => Locked(() =>
        {
            Device.WriteFilter.IsEnabledNextSession = Device.WriteFilter.IsEnabledCurrentSession = enableWriteFilter;
            Device.Record($"SetWriteFilterAndRestartDevice: {enableWriteFilter}");
        });

        public async Task<bool> ExecuteFactoryResetAutoRunScriptAsync(AutoRunScript autoRunScript, string networkSharePlainPassword) =>
            Done($"FactoryReset: {autoRunScript?.AutoRunType} {autoRunScript?.ImageFilePath}");

        public async Task DeleteFileAsync(string filename, int path) => Locked(() => Device.FilesAt(path).Remove(filename ?? string.Empty));

        // ILanroLin5UploadService

        public async Task UploadFileAsync(FileUploadMessage msg)
        {
            if (msg.User != "Administrator" || msg.PasswordHash != Device.PasswordHash)
            {
                throw new FaultException("Invalid password.");
            }

            if (msg.Path < (int)PathTypeEnum.Update || msg.Path > (int)PathTypeEnum.Logo)
            {
                throw new FaultException($"Invalid path {msg.Path}.");
            }

            var buffer = new MemoryStream();
            await msg.DataStream.CopyToAsync(buffer);
            var name = Path.GetFileName(msg.Filename ?? string.Empty);
            Locked(() =>
            {
                var files = Device.FilesAt(msg.Path);
                files[name] = msg.Append && files.TryGetValue(name, out var head) ? head.Concat(buffer.ToArray()).ToArray() : buffer.ToArray();
                Device.Record($"Upload: {(PathTypeEnum)msg.Path} {name}, {files[name].Length} bytes");
            });
        }
    }
}
