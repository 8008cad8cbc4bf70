// Stand-in for the device's WCF service: the one device's state, held in memory.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using VisuNetCC4.Shared.Helper;
using VisuNetCC4.Shared.Services;
using VisuNetServiceContracts;
using VisuNetServiceContracts.DataContracts;
using VisuNetServiceContracts.DataTypes;

namespace DeviceService
{
    /// <summary>
    /// Everything the service answers from; callers lock Sync.
    /// </summary>
    internal static class Device
    {
        public const string ServiceVersion = "2.5";

        public static readonly object Sync = new object();

        public static LanroLinInformation Settings = CreateSettings();

        public static Dictionary<string, ProfileStateEnum> ProfileStates = Settings.ProfilesInfo.ToDictionary(p => p.Guid, p => ProfileStateEnum.Idle);

        public static LocalInputState LocalInput = new LocalInputState { MouseEnabled = true, KeyboardEnabled = true, TouchEnabled = true };

        public static UnifiedWriteFilterOnlineDataContract WriteFilter = new UnifiedWriteFilterOnlineDataContract(true, false, false, 80, 90, 1024, 1024, 0);

        public static MaintenanceModeServiceState Maintenance;

        public static string MaintenanceSession;

        public static int MaintenanceTimeoutSeconds;

        public static DateTime MaintenanceUntil;

        public static CleanupStatusOnlineDataEnum Cleanup = CleanupStatusOnlineDataEnum.NotRequested;

        public static DateTime CleanupStarted;

        public static bool UpdateShareEnabled;

        public static readonly Dictionary<int, Dictionary<string, byte[]>> Files = new Dictionary<int, Dictionary<string, byte[]>>();

        /// <summary>
        /// Imported certificates as "location\store\subject".
        /// </summary>
        public static readonly List<string> Certificates = new List<string>();

        public static readonly List<string> Actions = new List<string>();

        /// <summary>
        /// The login hash: PasswordHashingService over the decrypted administrator password, as
        /// UploadService computes it after a settings upload (the empty password's hash at start).
        /// </summary>
        public static string PasswordHash
        {
            get
            {
                lock (Sync)
                {
                    var encrypted = Convert.FromBase64String(Settings.SecuritySettings?.AdministratorPassword ?? string.Empty);
                    return PasswordHashingService.HashPassword(AesEncryption.DecryptStringFromBytes(encrypted));
                }
            }
        }

        public static bool InMaintenanceMode => Maintenance == MaintenanceModeServiceState.MaintenanceMode && DateTime.Now < MaintenanceUntil;

        public static void Record(string action)
        {
            Actions.Add($"{DateTime.Now:s} {action}");
            Console.WriteLine(action);
        }

        public static Dictionary<string, byte[]> FilesAt(int path)
        {
            if (!Files.TryGetValue(path, out var files))
            {
                Files[path] = files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
            }

            return files;
        }

        public static void SetMaintenance(string session, int timeoutSeconds)
        {
            Maintenance = MaintenanceModeServiceState.MaintenanceMode;
            MaintenanceSession = session;
            MaintenanceTimeoutSeconds = timeoutSeconds;
            KeepMaintenanceAlive();
        }

        public static void KeepMaintenanceAlive() =>
            MaintenanceUntil = MaintenanceTimeoutSeconds > 0 ? DateTime.Now.AddSeconds(MaintenanceTimeoutSeconds) : DateTime.MaxValue;

        public static void SetSettings(LanroLinInformation settings)
        {
            Settings = settings;
            ProfileStates = (settings.ProfilesInfo ?? new ProfileInformation[0])
                .ToDictionary(p => p.Guid, p => ProfileStates.TryGetValue(p.Guid, out var state) ? state : ProfileStateEnum.Idle);
        }

        public static ProfileStateDataContract[] GetProfileStates() =>
            ProfileStates.Select(p => new ProfileStateDataContract { Guid = p.Key, ProfileState = p.Value }).ToArray();

        /// <summary>
        /// A cleanup runs for ten seconds after StartCleanup.
        /// </summary>
        public static CleanupStatusReport GetCleanupReport()
        {
            var percentage = Math.Min(100, (int)(DateTime.Now - CleanupStarted).TotalSeconds * 10);
            if (Cleanup == CleanupStatusOnlineDataEnum.Running && percentage == 100)
            {
                Cleanup = CleanupStatusOnlineDataEnum.Done;
            }

            return new CleanupStatusReport { CurrentCleanupStatus = Cleanup, Percentage = Cleanup == CleanupStatusOnlineDataEnum.Running ? percentage : 0 };
        }

        public static DeviceOnlineData GetOnlineData() => new DeviceOnlineData
        {
            Description = Settings.ComputerDescription,
            ShellVersion = Settings.ShellVersion,
            SerialNumber = Settings.SerialNumber,
            CurrentUser = (UserEnum)Settings.CurrentUser,
            Screenshot = Screenshot(160, 120),
            NetworkAdaptersOnlineData = Settings.NetworkAdapterInfo?.Select(a => new NetworkAdapterOnlineData
            {
                NetworkInterfaceId = a.NetworkInterfaceId,
                NetworkAdapterName = a.NetworkAdapterName,
                CurrentIpAddress = a.IpAddress,
                OperationalStatus = OperationalStatus.Up
            }).ToArray(),
            ProfileStates = GetProfileStates(),
            LocalInputState = LocalInput,
            DesktopSharingEnabled = Settings.DesktopSharingEnabled,
            DesktopSharingPassword = string.IsNullOrEmpty(Settings.DesktopSharingPassword) ? null : Convert.FromBase64String(Settings.DesktopSharingPassword),
            MaintenanceModeState = InMaintenanceMode ? MaintenanceModeServiceState.MaintenanceMode : MaintenanceModeServiceState.Normal,
            LicenseKeys = Settings.LicenseKeys,
            UnifiedWriteFilterOnlineData = WriteFilter,
            ImageVersion = Settings.ImageVersion,
            FactoryResetVersion = "6.0.0.219",
            SecureTunnelServiceEnabled = Settings.SecureTunnelServerInformation?.SecureTunnelServiceEnabled ?? false,
            SecureTunnelRemotePort = Settings.SecureTunnelServerInformation?.RemotePort ?? 0,
            ImageDescription = Settings.ImageDescription,
            CleanupStatus = GetCleanupReport().CurrentCleanupStatus,
            DisplayData = new DisplayDataContract { MainDisplayWidth = 1920, MainDisplayHeight = 1080, MainDisplayDPI = 96 }
        };

        public static byte[] Screenshot(int width, int height)
        {
            using (var bitmap = new Bitmap(Math.Max(1, Math.Min(width, 1920)), Math.Max(1, Math.Min(height, 1080))))
            using (var stream = new MemoryStream())
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.SteelBlue);
                    graphics.DrawString($"{Settings.ComputerName} {DateTime.Now:T}", SystemFonts.DefaultFont, Brushes.White, 4, 4);
                }

                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static LanroLinInformation CreateSettings()
        {
            var visunetCCSettings = new VisunetCCSettingsDataContract();
            visunetCCSettings.Reset();
            var profileTypes = new List<ProfileTypeInformation>
            {
                new ProfileTypeInformation { Name = "Remote desktop", Type = "Profiles.RDP", SettingsXml = string.Empty, AssemblyVersion = "1.0.0.0" },
                new ProfileTypeInformation { Name = "VNC viewer", Type = "Profiles.VNC", SettingsXml = string.Empty, AssemblyVersion = "1.0.0.0" }
            };
            return new LanroLinInformation
            {
                ComputerName = "RM-STANDIN",
                ComputerDescription = "Device stand-in",
                SerialNumber = "SN000001",
                ShellVersion = "2.5.0.0",
                ImageVersion = "1.0.0",
                ImageDescription = "Stand-in image",
                CurrentUser = (int)UserEnum.Operator,
                AvailableLanguages = new[] { "en-US", "de-DE" },
                CurrentLanguage = "en-US",
                GlobalSettings = new GlobalSettingsDataContract { PrevisTimeoutMinutes = 10, SelectedTouchScreenView = string.Empty, AvailableTouchTypes = new TouchTypeInformation[0] },
                ProxySettings = new ProxySettingsDataContract(),
                MouseSettings = new MouseSettingsDataContracts(),
                KeyboardSettings = new KeyboardSettingsDataContract(),
                VisunetCCSettings = visunetCCSettings,
                NetworkAdapterInfo = new[]
                {
                    new NetworkAdapterInformation { NetworkInterfaceId = "{6F1B0C3A-0000-4000-8000-000000000001}", NetworkAdapterName = "Ethernet", MacAddress = "02-00-00-00-00-01", IpAddress = "127.0.0.1", SubnetMask = "255.0.0.0" }
                },
                ProfilesInfo = profileTypes.Select((t, i) => new ProfileInformation { Guid = $"8d3c1a52-0c1e-4c57-9a55-6f2d7f0a000{i + 1}", Name = t.Name, Type = t.Type, AssemblyVersion = t.AssemblyVersion, SettingsXml = string.Empty }).ToArray(),
                AvailableProfileTypes2 = profileTypes,
                AvailableDisplays = new List<Display> { new Display { Index = 0, DisplayName = "Display 1" } },
                LicenseKeys = new string[0],
                SecuritySettings = new SecuritySettingsDataContract { IsFirewallEnabled = true, AreUsbDrivesEnabled = true, AdministratorPassword = string.Empty, EngineerPassword = string.Empty },
                AutoConnectionInformation = new List<AutoConnectInformation>(),
                AppsInformation = new List<AppInformation>(),
                AvailableAppTypes = new List<AppTemplate>(),
                DialogFilterInformation = new DialogFilterInformation(),
                SecureTunnelServerInformation = new SecureTunnelServerDataContract { RemotePort = 5901, LocalPort = 5900, CertificateList = new List<CertificateListItem>() },
                DesktopSharingPassword = string.Empty,
                Theme = new ThemeDataContract { SelectedWallpaper = string.Empty, SelectedLogo = string.Empty }
            };
        }
    }
}
