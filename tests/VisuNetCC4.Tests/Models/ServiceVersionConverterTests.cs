/*
 * Exercises ServiceVersionConverter on offline device data from three factories. DataAt10 and
 * DataAt25 give saved project data at the two ends of the version range, and DeviceData gives what
 * a device at a given version reports. Updating runs each step from the saved version up to 2.5.
 * Downgrading runs the steps backward to a target version and then raises a clock skew below five
 * to five. The Converting variants also take values from the device data. Several tests check that
 * the input is left unchanged, so every conversion is expected to work on a copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VisuNetCC4.Models;
using VisuNetCC4.Models.ServiceVersioning;
using VisuNetServiceContracts;
using Xunit;

namespace VisuNetCC4.Tests.Models
{
    public class ServiceVersionConverterTests
    {
        /// <summary>
        /// Full profile type name shared by the saved profiles, both profile type lists and the
        /// device data, so assertions can follow one type across the conversion.
        /// </summary>
        private const string RdpType = "LanroLin.Profiles.RDP.RdpConnection";

        /// <summary>
        /// xUnit builds a new instance of this class for each test, so this converter carries no
        /// state from one test to the next.
        /// </summary>
        private readonly ServiceVersionConverter converter = new ServiceVersionConverter();

        [Fact]
        public void ProjectDataFrom10IsUpgradedStepByStepTo25()
        {
            // Starting at 1.0 makes every upgrade step through 2.5 run, in order.
            var saved = DataAt10();

            var result = this.converter.UpdateLanroLinInformationForProject(saved);
            var info = result.ShellInformationData;

            // LastServiceVersion keeps the version the data was saved at, while
            // UpdatedServiceVersion moves to the newest, 2.5.
            Assert.Equal(("1.0", "2.5"), (result.LastServiceVersion, result.UpdatedServiceVersion));
            // 1.0 to 1.1: the touch screen enum becomes a view name.
            Assert.Equal("TSHARCTouchSettings", info.GlobalSettings.SelectedTouchScreenView);
            // 1.1 to 1.2: profile types in the list form, touch types without GXP, no auto connect,
            // VisuNetCC settings reset to their defaults.
            var type = Assert.Single(info.AvailableProfileTypes2);
            // The dictionary entry (RDP, Professional) becomes a ProfileTypeInformation whose
            // RequiredLicense is the enum value cast to uint, and the old dictionary list is
            // emptied.
            Assert.Equal(("RDP", RdpType, (uint)LicenseInfoEnum.Professional), (type.Name, type.Type, type.RequiredLicense));
            Assert.Empty(info.AvailableProfileTypes);
            // Data saved at 1.0 gets three touch types; in the next test a start at 1.1 also
            // yields GXP.
            Assert.Equal(new[] { "None", "ELO", "TSHARC" }, info.GlobalSettings.AvailableTouchTypes.Select(t => t.Name));
            Assert.Empty(info.AutoConnectionInformation);
            // The saved data had a timeout of 55 and a skew of 30, yet both come back as defaults,
            // the default timeout and 1440 minutes, because the 1.1 to 1.2 reset overwrites them.
            Assert.Equal((VisunetCCDefaults.OPEN_CLOSE_TIMEOUT_DEFAULT, 1440), (info.VisunetCCSettings.OpenCloseTimeout, info.VisunetCCSettings.MaxClockSkewMinutes));
            // 2.0 to 2.1: profiles stamped with the saved version, tunnel settings, long app type names.
            Assert.Equal("1.0", info.ProfilesInfo[0].AssemblyVersion);
            // The 2.0 to 2.1 step creates the tunnel settings with the service off and sets the
            // sharing password to an empty string rather than null.
            Assert.False(info.SecureTunnelServerInformation.SecureTunnelServiceEnabled);
            Assert.Equal(string.Empty, info.DesktopSharingPassword);
            // Of the two saved apps, GenericApp maps to its long type name and Notepad does not
            // appear, so exactly one app remains.
            Assert.Equal(new[] { "LanroLin.Apps.GenericApp.GenericAppConnection" }, info.AppsInformation.Select(a => a.Type));
            // 2.4 to 2.5: an empty theme.
            Assert.Empty(info.Theme.AvailableWallpapers);
            // The loaded data itself is not changed.
            Assert.Equal("1.0", saved.UpdatedServiceVersion);
            // The input's view is still null, so the 1.0 step wrote the view name only into the
            // returned copy.
            Assert.Null(saved.ShellInformationData.GlobalSettings.SelectedTouchScreenView);
        }

        [Fact]
        public void DataSavedAt11StartsThereAndGetsTheGxpTouchList()
        {
            // The contents are still in the 1.0 shape but are marked as saved at 1.1, so the
            // starting step depends on the version fields, not on the data.
            var saved = DataAt10();
            saved.LastServiceVersion = "1.1";
            saved.UpdatedServiceVersion = "1.1";

            var result = this.converter.UpdateLanroLinInformationForProject(saved);

            // The 1.0 step does not run, so SelectedTouchScreen TSHARC never becomes a view name
            // and the view stays null.
            Assert.Null(result.ShellInformationData.GlobalSettings.SelectedTouchScreenView);
            // Starting at 1.1 gives four touch types with GXP last, where a start at 1.0 gives
            // three.
            Assert.Equal(new[] { "None", "ELO", "TSHARC", "GXP" }, result.ShellInformationData.GlobalSettings.AvailableTouchTypes.Select(t => t.Name));
        }

        [Fact]
        public void UploadTo21ClearsWhatTheNewerStepsAdded()
        {
            // DataAt25 fills every setting added up to 2.5, each with a value that differs from
            // its cleared form, so each downgrade step has something to remove.
            var saved = DataAt25();

            // The steps run from 2.5 down to 2.1; only what was added after 2.1 is cleared.
            var result = this.converter.DowngradeLanroLinInformationForUpload(saved, "2.1");
            var info = result.ShellInformationData;

            Assert.Equal("2.1", result.UpdatedServiceVersion);
            // The logo becomes an empty string, while the two display flags on the next lines go
            // back to null.
            Assert.Equal(string.Empty, info.Theme.SelectedLogo);
            Assert.Null(info.GlobalSettings.HideIpAddressFromAboutTile);
            Assert.Null(info.GlobalSettings.UseTabTipAsOsk);
            // The factory reset salt, the password and the image description become empty strings,
            // not null.
            Assert.Equal((string.Empty, string.Empty, string.Empty), (info.SecuritySettings.FactoryResetSalt, info.SecuritySettings.FactoryResetPassword, info.ImageDescription));
            // The Previs PIN settings are cleared: the hash to null and the start flag to false.
            Assert.Null(info.GlobalSettings.PrevisPinHash);
            Assert.False(info.GlobalSettings.PrevisEnableAtStart);
            // What 2.1 already has stays, and a clock skew of at least five is kept.
            Assert.Equal("share", info.DesktopSharingPassword);
            Assert.True(info.SecureTunnelServerInformation.SecureTunnelServiceEnabled);
            Assert.Equal(2, info.AppsInformation.Count);
            Assert.Single(info.NetworkAdapterInfo);
            // 30 is already at least five, so the final clock skew rule leaves it alone.
            Assert.Equal(30, info.VisunetCCSettings.MaxClockSkewMinutes);
            // The input keeps its PIN hash, so the downgrade also works on a copy.
            Assert.Equal("pin", saved.ShellInformationData.GlobalSettings.PrevisPinHash);
        }

        [Fact]
        public void UploadTo11RestoresTheOldListsAndStopsBeforeTheFirstStep()
        {
            // Going from 2.5 down to 1.1 runs every step above 1.1; the last one is 1.2 to 1.1.
            var result = this.converter.DowngradeLanroLinInformationForUpload(DataAt25(), "1.1");
            var info = result.ShellInformationData;

            Assert.Equal("1.1", result.UpdatedServiceVersion);
            // 2.1 to 2.0
            Assert.Null(info.SecureTunnelServerInformation);
            Assert.Null(info.DesktopSharingPassword);
            // LanroLin.Apps.ProcessExplorerConnection maps back to the short name
            // ProcessExplorerApp, and LanroLin.Apps.Other is dropped.
            Assert.Equal(new[] { "ProcessExplorerApp" }, info.AppsInformation.Select(a => a.Type));
            // 1.2 to 1.1
            var type = Assert.Single(info.AvailableProfileTypes);
            // The list entry turns back into a dictionary entry keyed by ProfileInformation, whose
            // AssemblyVersion becomes the target 1.1 in place of 5.2, and the license becomes the
            // enum again.
            Assert.Equal(("RDP", RdpType, "1.1", LicenseInfoEnum.Professional), (type.Key.Name, type.Key.Type, type.Key.AssemblyVersion, type.Value));
            Assert.Empty(info.AvailableProfileTypes2);
            // At 1.1 AvailableTouchTypes is null, not an empty list.
            Assert.Null(info.GlobalSettings.AvailableTouchTypes);
            // As on upgrade, the VisunetCC step resets the timeout and the skew to defaults; 1440
            // is above five, so the final rule does not change it.
            Assert.Equal((VisunetCCDefaults.OPEN_CLOSE_TIMEOUT_DEFAULT, 1440), (info.VisunetCCSettings.OpenCloseTimeout, info.VisunetCCSettings.MaxClockSkewMinutes));
            // Below 1.3 no network adapter settings; the 1.0 step does not run.
            Assert.Empty(info.NetworkAdapterInfo);
            Assert.Equal("ELOTouchSettings", info.GlobalSettings.SelectedTouchScreenView);
        }

        [Fact]
        public void UploadAtTheSameVersionRunsNoStepButRaisesTheClockSkewToFive()
        {
            // Three minutes is below the floor of five that every upload enforces, even when no
            // step runs.
            var saved = DataAt25();
            saved.ShellInformationData.VisunetCCSettings.MaxClockSkewMinutes = 3;

            // The target equals the saved version, so the step loop runs zero times.
            var result = this.converter.DowngradeLanroLinInformationForUpload(saved, "2.5");
            var info = result.ShellInformationData;

            Assert.Equal(5, info.VisunetCCSettings.MaxClockSkewMinutes);
            // The timeout is still 55, which shows that no VisunetCC reset ran.
            Assert.Equal(55, info.VisunetCCSettings.OpenCloseTimeout);
            Assert.Equal(("2.5", "pin", "logo.png"), (result.UpdatedServiceVersion, info.GlobalSettings.PrevisPinHash, info.Theme.SelectedLogo));
            // The input still holds 3; only the returned copy was raised.
            Assert.Equal(3, saved.ShellInformationData.VisunetCCSettings.MaxClockSkewMinutes);
        }

        [Fact]
        public void ChangeLogListsTheStepsInConversionOrder()
        {
            // Upgrading yields Added entries oldest step first, and downgrading yields Removed
            // entries newest step first.
            Assert.Equal(
                new[] { "Added: VisuNetCC Settings MaxClockSkewMinutes", "Added: Network Adapter Settings", "Added: Desktop Sharing Secure Tunnel Settings", "Added: Desktop Sharing Password" },
                this.converter.GetChangeLog("1.1", "2.2"));
            Assert.Equal(
                new[] { "Removed: Previs PIN settings", "Removed: Desktop Sharing Secure Tunnel Settings", "Removed: Desktop Sharing Password", "Removed: Network Adapter Settings" },
                this.converter.GetChangeLog("2.2", "1.2"));
            // Equal versions run no step and give an empty log.
            Assert.Empty(this.converter.GetChangeLog("2.2", "2.2"));
        }

        [Fact]
        public void ConvertingUpKeepsSavedSettingsAndTakesNewOnesFromTheDevice()
        {
            var saved = DataAt25();
            // The contents are in the 2.5 shape but are marked as saved at 2.2, and the device
            // reports 2.4, so only the 2.2 to 2.3 and 2.3 to 2.4 steps run.
            saved.LastServiceVersion = "2.2";
            var current = DeviceData("2.4");

            // Each value comes from the saved data if the saved version already had it, and from
            // the device if a later step adds it.
            var result = this.converter.UpdateLanroLinInformationForConverting(saved, current, "2.4");
            var info = result.ShellInformationData;

            // Both version fields become the target, and ShellVersion and the synchronization time
            // come from the device, not from the saved data.
            Assert.Equal(("2.4", "2.4", "5.1.0"), (result.LastServiceVersion, result.UpdatedServiceVersion, info.ShellVersion));
            Assert.Equal(current.LastSynchronizationTime, result.LastSynchronizationTime);
            // 2.2 to 2.3 and 2.3 to 2.4 take their settings from the device.
            Assert.Equal(("new reset", "factory image", false), (info.SecuritySettings.FactoryResetPassword, info.ImageDescription, info.GlobalSettings.HideIpAddressFromAboutTile));
            // The profile types come from the device, at 5.1, not the saved 5.2.
            Assert.Equal("5.1", Assert.Single(info.AvailableProfileTypes2).AssemblyVersion);
            // What 2.2 has comes from the saved data.
            Assert.Equal(("pin", "share"), (info.GlobalSettings.PrevisPinHash, info.DesktopSharingPassword));
        }

        [Fact]
        public void ConvertingDownClearsNewerSettingsAndTakesProfileTypesFromTheDevice()
        {
            var current = DeviceData("2.1");

            // Downgrading data at 2.5 for a 2.1 device clears what 2.2 and later versions added,
            // and like the upgrade it takes the versions, the shell version and the profile types
            // from the device.
            var result = this.converter.DowngradeLanroLinInformationForConverting(DataAt25(), current, "2.1");
            var info = result.ShellInformationData;

            Assert.Equal(("2.1", "2.1", "5.1.0"), (result.LastServiceVersion, result.UpdatedServiceVersion, info.ShellVersion));
            Assert.Null(info.GlobalSettings.PrevisPinHash);
            Assert.Equal(string.Empty, info.SecuritySettings.FactoryResetPassword);
            Assert.Equal("5.1", Assert.Single(info.AvailableProfileTypes2).AssemblyVersion);
            // The sharing password exists at 2.1, so the saved value is kept.
            Assert.Equal("share", info.DesktopSharingPassword);
        }

        /// <summary>
        /// Data in the 1.0 shape: the touch screen as an enum, profile types as a dictionary, short
        /// app type names, one auto connect entry and none of the later settings.
        /// </summary>
        private static XmlRMDeviceOfflineData DataAt10()
        {
            return new XmlRMDeviceOfflineData
            {
                LastServiceVersion = "1.0",
                UpdatedServiceVersion = "1.0",
                LastSynchronizationTime = new DateTime(2020, 1, 2),
                ShellInformationData = new LanroLinInformation
                {
                    GlobalSettings = new GlobalSettingsDataContract { SelectedTouchScreen = TouchTypeEnum.TSHARC },
                    VisunetCCSettings = new VisunetCCSettingsDataContract { OpenCloseTimeout = 55, MaxClockSkewMinutes = 30 },
                    AvailableProfileTypes = new List<KeyValuePair<ProfileInformation, LicenseInfoEnum>>
                    {
                        new KeyValuePair<ProfileInformation, LicenseInfoEnum>(new ProfileInformation { Name = "RDP", Type = RdpType, SettingsXml = "<Settings />" }, LicenseInfoEnum.Professional)
                    },
                    ProfilesInfo = new[] { new ProfileInformation { Name = "Line 1", Type = RdpType, SettingsXml = "<Settings />" } },
                    AppsInformation = new List<AppInformation> { new AppInformation { Type = "GenericApp" }, new AppInformation { Type = "Notepad" } },
                    AutoConnectionInformation = new List<AutoConnectInformation> { new AutoConnectInformation { UUID = "line-1" } },
                }
            };
        }

        /// <summary>
        /// Data in the 2.5 shape, with every later setting filled and set apart from its default,
        /// so a cleared value can be seen.
        /// </summary>
        private static XmlRMDeviceOfflineData DataAt25()
        {
            return new XmlRMDeviceOfflineData
            {
                LastServiceVersion = "2.5",
                UpdatedServiceVersion = "2.5",
                LastSynchronizationTime = new DateTime(2024, 1, 2),
                ShellInformationData = new LanroLinInformation
                {
                    GlobalSettings = new GlobalSettingsDataContract
                    {
                        SelectedTouchScreenView = "ELOTouchSettings",
                        AvailableTouchTypes = new[] { new TouchTypeInformation { Name = "ELO", ViewName = "ELOTouchSettings" } },
                        PrevisPinHash = "pin",
                        PrevisEnableAtStart = true,
                        HideIpAddressFromAboutTile = true,
                        UseTabTipAsOsk = true,
                    },
                    VisunetCCSettings = new VisunetCCSettingsDataContract { OpenCloseTimeout = 55, MaxClockSkewMinutes = 30 },
                    SecuritySettings = new SecuritySettingsDataContract { FactoryResetSalt = "salt", FactoryResetPassword = "reset" },
                    ImageDescription = "line image",
                    SecureTunnelServerInformation = new SecureTunnelServerDataContract { SecureTunnelServiceEnabled = true },
                    DesktopSharingPassword = "share",
                    AppsInformation = new List<AppInformation> { new AppInformation { Type = "LanroLin.Apps.ProcessExplorerConnection" }, new AppInformation { Type = "LanroLin.Apps.Other" } },
                    AvailableProfileTypes2 = new List<ProfileTypeInformation> { new ProfileTypeInformation { Name = "RDP", Type = RdpType, RequiredLicense = (uint)LicenseInfoEnum.Professional, AssemblyVersion = "5.2" } },
                    NetworkAdapterInfo = new[] { new NetworkAdapterInformation { NetworkAdapterName = "eth0" } },
                    Theme = new ThemeDataContract { SelectedLogo = "logo.png", AvailableLogos = new List<string> { "logo.png" } },
                }
            };
        }

        /// <summary>
        /// Settings as a device at the given version sends them.
        /// </summary>
        private static XmlRMDeviceOfflineData DeviceData(string version)
        {
            // UpdatedServiceVersion is left unset, and the values differ from those in DataAt25,
            // so each assertion shows which source a value came from.
            return new XmlRMDeviceOfflineData
            {
                LastServiceVersion = version,
                LastSynchronizationTime = new DateTime(2025, 3, 4),
                ShellInformationData = new LanroLinInformation
                {
                    ShellVersion = "5.1.0",
                    GlobalSettings = new GlobalSettingsDataContract { HideIpAddressFromAboutTile = false },
                    SecuritySettings = new SecuritySettingsDataContract { FactoryResetSalt = "new salt", FactoryResetPassword = "new reset" },
                    ImageDescription = "factory image",
                    AvailableProfileTypes2 = new List<ProfileTypeInformation> { new ProfileTypeInformation { Name = "RDP", Type = RdpType, AssemblyVersion = "5.1" } },
                }
            };
        }
    }
}
