/*
 * Runs the device view's rename, host-change, add-profile, clipboard and auto-connect code against
 * one in-memory device. A FakeDialogService plays the user's part: each test sets its FillIn
 * callback before executing a command, the callback edits the dialog's view model, and the command
 * then applies what was set. The constructor gives the device two profiles, with Guids a and b,
 * and three offered profile types. One of those types needs the Professional license, which the
 * empty license key list does not grant.
 */
using System.Collections.Generic;
using System.Linq;
using VisuNetCC4.Commands.RMDevice;
using VisuNetCC4.Dialogs;
using VisuNetCC4.Models;
using VisuNetCC4.Models.Helpers;
using VisuNetCC4.Models.ProfileVersioning;
using VisuNetCC4.ProfileDialogs;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetServiceContracts;
using Xunit;

namespace VisuNetCC4.Tests.App
{
    /// <summary>
    /// The device view's commands on the device record and its profiles, with the dialogs answered
    /// by the test.
    /// </summary>
    [Collection("App")]
    public class DeviceProfileTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with a fresh dialog fake
        /// and an unchanged device.
        /// </summary>
        private readonly FakeDialogService dialogs = new FakeDialogService();
        /// <summary>
        /// The assertions show that the host name given here comes back upper-cased, as PANEL-1,
        /// and that 8023 stays the port until a host change succeeds.
        /// </summary>
        private readonly XmlRMDevice device = new XmlRMDevice("panel-1", 8023);

        public DeviceProfileTests()
        {
            device.OfflineData.LastServiceVersion = "2.5";
            // The types are listed VNC, RDP, Pro on purpose, so the sorting and license filtering
            // that AddProfileViewModel applies can be seen in its result.
            device.OfflineData.ShellInformationData = new LanroLinInformation
            {
                ShellVersion = "5.2.0",
                LicenseKeys = new string[0],
                ProfilesInfo = new[]
                {
                    new ProfileInformation { Name = "Line 1", Guid = "a", Type = "LanroLin.Profiles.RDP.RdpConnection", AssemblyVersion = "2.5", SettingsXml = "<Settings />" },
                    new ProfileInformation { Name = "Line 2", Guid = "b", Type = "LanroLin.Profiles.VNC.VncConnection", AssemblyVersion = "2.5", SettingsXml = "<Settings />" },
                },
                AvailableProfileTypes2 = new List<ProfileTypeInformation>
                {
                    new ProfileTypeInformation { Name = "VNC", Type = "LanroLin.Profiles.VNC.VncConnection", RequiredLicense = 0 },
                    new ProfileTypeInformation { Name = "RDP", Type = "LanroLin.Profiles.RDP.RdpConnection", RequiredLicense = 0 },
                    new ProfileTypeInformation { Name = "Pro", Type = "LanroLin.Profiles.Chrome.ChromeConnection", RequiredLicense = (uint)LicenseInfoEnum.Professional },
                },
            };
        }

        [Fact]
        public void RenameAndHostChangeKeepTheDeviceUnlessTheHostIsBlank()
        {
            // The name typed as "Press 4" is stored as "PRESS 4", so the rename command
            // upper-cases what the dialog returns.
            dialogs.FillIn = vm => ((RenameRmDialogViewModel)vm).NewDeviceName = "Press 4";
            new RenameRmCommand(dialogs).Execute(device);
            Assert.Equal("PRESS 4", device.Name);

            // A host name of only a space is refused: host and port stay PANEL-1 and 8023 after
            // the command runs.
            dialogs.FillIn = vm => ((ChangeHostNameViewModel)vm).NewHostName = " ";
            new ChangeHostNameCommand(dialogs).Execute(device);
            Assert.Equal(("PANEL-1", 8023), (device.HostName, device.Port));

            // UseHostNameAsName is cleared, so the new host and port are taken while the device
            // keeps the name given by the rename above.
            dialogs.FillIn = vm => { var host = (ChangeHostNameViewModel)vm; host.NewHostName = "panel-9"; host.NewPort = 9000; host.UseHostNameAsName = false; };
            new ChangeHostNameCommand(dialogs).Execute(device);
            Assert.Equal(("PANEL-9", 9000, "PRESS 4"), (device.HostName, device.Port, device.Name));
        }

        [Fact]
        public void AddProfileOffersOnlyLicensedTypesByName()
        {
            // Of VNC, RDP and Pro, only RDP and VNC remain, in name order, because no license key
            // covers Professional; the first remaining entry is preselected.
            var choices = new AddProfileViewModel(device);

            Assert.Equal(new[] { "RDP", "VNC" }, choices.AvailableProfiles.Select(p => p.Source.Name));
            Assert.Same(choices.AvailableProfiles[0], choices.SelectedProfile);
        }

        [Fact]
        public void CopiedProfilesComeBackFromTheClipboardBytes()
        {
            // The profile list is turned into bytes and read back, which is the round trip a copy
            // and paste through the clipboard takes; names and their order survive it.
            var copied = device.OfflineData.ShellInformationData.ProfilesInfo.ToList().SerializeToArray();

            var pasted = ProfileInformationListExtension.DeserializeFromArray(copied);
            Assert.Equal(new[] { "Line 1", "Line 2" }, pasted.Select(p => p.Name));
        }

        [Fact]
        public void AutoConnectSettingsAreKeptPerProfile()
        {
            var profile = ProfileItem.Create(device.OfflineData.ShellInformationData.ProfilesInfo[0]);
            dialogs.FillIn = vm =>
            {
                var autoConnect = (AutoConnectViewModel)vm;
                Assert.Equal(new[] { "Line 2" }, autoConnect.BackupConnectionOptions.Select(o => o.Name));
                autoConnect.AutoConnectEnabled = true;
                autoConnect.SelectedBackupConnection = autoConnect.BackupConnectionOptions[0];
                autoConnect.BackupConnectionEnabled = true;
            };

            new OpenEditAutoConnectDialogCommand(dialogs, device, profile).Execute();

            // Exactly one AutoConnectionInformation entry results, keyed by the edited profile's
            // Guid a and naming b as its backup; the change also marks the device dirty, so it
            // counts as unsaved.
            var info = Assert.Single(device.OfflineData.ShellInformationData.AutoConnectionInformation);
            Assert.Equal(("a", true, "b", true), (info.UUID, info.AutoConnectEnabled, info.BackupConnectionUUID, info.BackupConnectionEnabled));
            Assert.True(device.IsDirty);
        }
    }
}
