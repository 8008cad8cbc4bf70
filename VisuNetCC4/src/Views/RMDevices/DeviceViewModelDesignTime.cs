/*
 * Builds one fixed sample device in the constructor and exposes it through a settable property,
 * along with a caption taken from resources. The sample is an online XmlRMDevice. Its online data
 * holds a shell version and write-filter figures. Its offline data holds a synchronization time
 * and shell settings: language, desktop sharing, global, mouse and proxy options, and license
 * keys. Nothing is read from a device or service; every value is a literal except the timestamp.
 */
using System;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetServiceContracts;

namespace VisuNetCC4.Views.RMDevices
{
    public class DeviceViewModelDesignTime
    {
        public DeviceViewModelDesignTime()
        {
            RMDevice  = new XmlRMDevice {Name = "Testg1", HostName = "Testg1", Port = 8023, Status = ConnectionStatus.Online};
            // The write-filter figures agree with each other: consumption 100 plus available space
            // 900 gives the size of 1000, and the warning threshold of 900 sits above the critical
            // threshold of 800.
            RMDevice.OnlineData.DeviceOnlineData = new DeviceOnlineData
            {
                ShellVersion = "4.0",
                UnifiedWriteFilterOnlineData = new UnifiedWriteFilterOnlineDataContract
                {
                    IsEnabledNextSession = false,
                    IsEnabledCurrentSession = true,
                    Consumption = 100,
                    AvailableSpace = 900,
                    CriticalThreshold = 800,
                    WarningThreshold = 900,
                    Size = 1000,
                    IsInstalled = true
                }
            };
            // DateTime.Now is local time taken at construction, so each instance carries a
            // different synchronization time.
            RMDevice.OfflineData.LastSynchronizationTime = DateTime.Now;

            RMDevice.OfflineData.ShellInformationData = new LanroLinInformation
            {
                CurrentLanguage = "en-US",
                DesktopSharingEnabled = true,
                DesktopSharingScreen = 0,
                GlobalSettings = new GlobalSettingsDataContract
                {
                    EnablePowerButtonRestart = true,
                    EnablePowerButtonShutdown = true,
                    EnablePowerButtonPowerOffDisplay = true,
                    OskOpenAtStartup = false,
                    EnableLoggingSettings = false,
                    PrevisTimeoutMinutes = 30,
                    PrevisContrast = 15,
                    SelectedTouchScreenView = "ELOTouchSettings"
                },
                MouseSettings = new MouseSettingsDataContracts
                {
                    CursorSpeed = 10,
                    DoubleClickTime = 200,
                    IsSwapRightLeftButtonsEnabled = false,
                    IsVanishEnabled = false,
                    IsSonarEnabled = true,
                    IsUsbEnhancementEnabled = true,
                },
                ProxySettings = new ProxySettingsDataContract
                {
                    ProxyServer = "192.168.180.5",
                    ProxyOverride = "http://www.vendor.example",
                    ProxyEnabled = true,
                    ProxyHttp = "192.168.180.6",
                    ProxyHttps = "192.168.180.7",
                    ProxyFtp= "192.168.180.8",
                    ProxySocks = "192.168.180.9",
                    ProxyOneForAllEnabled = false,
                    ProxyServerPort = 8080,
                    ProxyHttpPort = 8081,
                    ProxyHttpsPort = 8082,
                    ProxyFtpPort = 8083,
                    ProxySocksPort = 8084,
                    ProxyIgnoreLocalhostEnabled = true
                },
                LicenseKeys = new[] { "XXXX-XXXX-XXXX-XXXX-XXXX-XXXX", "XXXX-XXXX-XXXX-XXXX-XXXX-XXXX" },
            };
        }

        public XmlRMDevice RMDevice { get; set; }

        public string CaptionLanroLinAndImageVersion
        {
            // Always returns the same resource string, the variant for an available version,
            // without looking at the sample device's data.
            get { return Strings.DeviceViewModel_CaptionLanroLinAndImageVersionAvailable; }
        } 
    }
}
