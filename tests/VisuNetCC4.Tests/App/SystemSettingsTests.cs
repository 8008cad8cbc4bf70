/*
 * Drives the device system settings dialog through EditSystemSettingsCommand, with
 * FakeDialogService calling FillIn while the dialog counts as shown, and checks what reaches the
 * device's shell information. Edits are kept only when the dialog's checks pass; then the device
 * is marked dirty and Executed fires once. Other tests use the view model directly to check the
 * computer name rules, PIN hashing and display defaults, and AddLicenseCommand's refusal of keys.
 * Device builds one populated device that every test starts from.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using VisuNetCC4.Commands.RMDevice;
using VisuNetCC4.Dialogs;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Shared.Helper;
using VisuNetCC4.Shared.Services;
using VisuNetCC4.Views.RMDevices.SettingsDialogs;
using VisuNetServiceContracts;
using VisuNetServiceContracts.DataContracts;
using Xunit;

namespace VisuNetCC4.Tests.App
{
    /// <summary>
    /// The device's system settings dialog: the command that fills it from the device and keeps
    /// its edits, its checks, and adding a licence key; the dialogs are answered by the test.
    /// </summary>
    [Collection("App")]
    public class SystemSettingsTests
    {
        /// <summary>
        /// The administrator password in the form the device stores it, AES-encrypted and
        /// Base64-encoded; it must come back unchanged because the dialog only shows a placeholder
        /// for it.
        /// </summary>
        private static readonly string AdminPassword = Convert.ToBase64String(AesEncryption.EncryptStringToBytes("admin"));

        private readonly FakeDialogService dialogs = new FakeDialogService();

        [Fact]
        public void SettingsAreShownFromTheDeviceAndKeptOnOk()
        {
            var device = Device();
            var command = new EditSystemSettingsCommand(dialogs, device, null);
            var executed = 0;
            command.Executed += () => executed++;
            // FillIn runs while Execute is waiting for the dialog, so the view model is loaded and
            // edited here and Execute then applies the result.
            dialogs.FillIn = o =>
            {
                var vm = (DeviceSystemSettingsViewModel)o;
                vm.OnViewLoaded();
                // Both the PIN and the administrator password show the placeholder, not the stored
                // hash or ciphertext.
                Assert.Equal(("RM-01", DeviceSystemSettingsViewModel.PASSWORD_PLACEHOLDER, DeviceSystemSettingsViewModel.PASSWORD_PLACEHOLDER, "beach.png"), (vm.ComputerName, vm.PrevisPin, vm.AdministratorPassword, vm.SelectedWallpaper.FileName));
                vm.ComputerName = "RM-02";
                vm.PrevisPin = "4711";
                vm.EngineerPassword = "engineer";
                vm.UseTabTipAsOsk = true;
                vm.NetworkAdapterInfo[0].IpAddress = "10.0.0.2";
                vm.SelectedWallpaper = vm.AvailableWallpapers[0];
            };

            command.Execute(null);

            var shell = device.OfflineData.ShellInformationData;
            Assert.Equal(nameof(DeviceSystemSettingsDialog), dialogs.Shown.Single());
            // The PIN is stored as its hash, the untouched administrator password keeps its stored
            // value, and the engineer password is stored encrypted, so it is decrypted before it
            // is compared.
            Assert.Equal(("RM-02", PasswordHashingService.HashPassword("4711"), AdminPassword, "engineer"), (shell.ComputerName, shell.GlobalSettings.PrevisPinHash, shell.SecuritySettings.AdministratorPassword, AesEncryption.DecryptStringFromBytes(Convert.FromBase64String(shell.SecuritySettings.EngineerPassword))));
            // Selecting the first entry of AvailableWallpapers is expected to store an empty
            // SelectedWallpaper.
            Assert.Equal((true, "10.0.0.2", string.Empty), (shell.GlobalSettings.UseTabTipAsOsk, shell.NetworkAdapterInfo[0].IpAddress, shell.Theme.SelectedWallpaper));
            Assert.True(device.IsDirty);
            // Executed fires once, and only after the edits were applied.
            Assert.Equal(1, executed);
        }

        [Fact]
        public void OkKeepsNothingWhileTheComputerNameIsInvalid()
        {
            var device = Device();
            var command = new EditSystemSettingsCommand(dialogs, device, null);
            var executed = 0;
            command.Executed += () => executed++;
            DeviceSystemSettingsViewModel vm = null;
            dialogs.FillIn = o =>
            {
                vm = (DeviceSystemSettingsViewModel)o;
                vm.PrevisPin = "4711";
                // An underscore makes the computer name invalid.
                vm.ComputerName = "RM_02";
            };

            command.Execute(null);

            // The valid PIN, checked after the name, leaves the dialog in error.
            Assert.True(vm.IsError);
            var shell = device.OfflineData.ShellInformationData;
            // The device keeps its original name and the hash of the PIN "0000" set up in Device.
            Assert.Equal(("RM-01", PasswordHashingService.HashPassword("0000")), (shell.ComputerName, shell.GlobalSettings.PrevisPinHash));
            Assert.False(device.IsDirty);
            Assert.Equal(0, executed);
        }

        [Fact]
        public void DeviceThatReportsNoDisplaysOffersToShareAllOfThem()
        {
            // Only Create is called, not OnViewLoaded; the assertions expect no displays and the
            // share-all entry as the choice.
            var vm = DeviceSystemSettingsViewModel.Create(dialogs, Device());

            Assert.Empty(vm.AvailableDisplaysInternal);
            Assert.Equal("Share all displays", vm.DesktopSharingShareDisplayInternal.DisplayName);
        }

        [Theory]
        [InlineData("RM-01", null)]
        [InlineData("R", "too short")]
        [InlineData("RM-0123456789ABC", "too long")]
        [InlineData("-RM", "first character")]
        [InlineData("RM-", "last character")]
        public void ComputerNameRules(string name, string error)
        {
            var vm = DeviceSystemSettingsViewModel.Create(dialogs, Device());
            vm.ComputerName = name;

            // The string indexer takes a property name and returns its error message, or null when
            // the value is valid.
            var message = vm[nameof(vm.ComputerName)];

            if (error == null)
            {
                Assert.Null(message);
            }
            else
            {
                // Contains, so only a fragment of the message is checked.
                Assert.Contains(error, message);
            }
        }

        [Fact]
        public void PrevisPinOfDigitsIsHashedAnEmptyOneClearsTheHashOthersAreRefused()
        {
            var vm = DeviceSystemSettingsViewModel.Create(dialogs, Device());
            vm.GlobalSettingsData = new GlobalSettingsDataContract { PrevisPinHash = "stored" };
            // Loading with a stored hash shows no error and leaves the hash as it was.
            vm.OnViewLoaded();

            Assert.Null(vm[nameof(vm.PrevisPin)]);
            Assert.Equal("stored", vm.GlobalSettingsData.PrevisPinHash);
            // A PIN with a non-digit gets an error and leaves the stored hash untouched.
            vm.PrevisPin = "12a";
            Assert.Equal(Resources.LanroLin5.LanroLin.Strings.GeneralSettingsView_PrevisPinInvalid, vm[nameof(vm.PrevisPin)]);
            Assert.Equal("stored", vm.GlobalSettingsData.PrevisPinHash);
            vm.PrevisPin = "1234";
            Assert.Null(vm[nameof(vm.PrevisPin)]);
            Assert.Equal(PasswordHashingService.HashPassword("1234"), vm.GlobalSettingsData.PrevisPinHash);
            // An empty PIN is valid and stores an empty hash.
            vm.PrevisPin = string.Empty;
            Assert.Null(vm[nameof(vm.PrevisPin)]);
            Assert.Equal(string.Empty, vm.GlobalSettingsData.PrevisPinHash);
        }

        [Fact]
        public void LicenceKeyTheLicenceServiceRefusesIsNotAdded()
        {
            // AddLicenseCommand is given no dialog service, so the fake is bound in the container
            // for it to find.
            IoC.Instance.Kernel.Bind<IDialogService>().ToMethod(context => dialogs);
            var licenses = new ObservableCollection<string> { "KNOWN-KEY" };
            string knownKeyError = null;
            string newKeyError = null;
            dialogs.FillIn = o =>
            {
                var vm = (AddLicenseKeyViewModel)o;
                vm.LicenseKey = "KNOWN-KEY";
                // A key that is already in the list gets the invalid-name error.
                knownKeyError = vm[nameof(vm.LicenseKey)];
                // A new, padded key gets the general invalid error asserted below and is not added
                // either.
                vm.LicenseKey = " ABCDE-12345 ";
                newKeyError = vm[nameof(vm.LicenseKey)];
            };

            new AddLicenseCommand(licenses, "5.0.0").Execute();

            Assert.Equal(nameof(AddLicenseKeyDialog), dialogs.Shown.Single());
            // The list still holds only the key that was there before.
            Assert.Equal(new[] { "KNOWN-KEY" }, licenses);
            Assert.Equal((Enums.LicenseInfoEnum_NameInvalid, Strings.EnumsInvalid), (knownKeyError, newKeyError));
        }

        /// <summary>
        /// Fills in every part of the shell information that the view model reads, with one network
        /// adapter, one display and one wallpaper.
        /// </summary>
        private static XmlRMDevice Device()
        {
            var device = new XmlRMDevice("127.0.0.1", 8023);
            device.OfflineData.LastServiceVersion = "2.5";
            device.OfflineData.ShellInformationData = new LanroLinInformation
            {
                ShellVersion = "5.0.0",
                ComputerName = "RM-01",
                GlobalSettings = new GlobalSettingsDataContract { PrevisPinHash = PasswordHashingService.HashPassword("0000") },
                ProxySettings = new ProxySettingsDataContract(),
                MouseSettings = new MouseSettingsDataContracts(),
                KeyboardSettings = new KeyboardSettingsDataContract(),
                VisunetCCSettings = new VisunetCCSettingsDataContract(),
                SecuritySettings = new SecuritySettingsDataContract { AdministratorPassword = AdminPassword },
                NetworkAdapterInfo = new[] { new NetworkAdapterInformation { NetworkAdapterName = "Ethernet", IpAddress = "10.0.0.1" } },
                AvailableDisplays = new List<Display> { new Display { Index = 0, DisplayName = "Display 1" } },
                LicenseKeys = new string[0],
                Theme = new ThemeDataContract { AvailableWallpapers = new List<string> { "beach.png" }, SelectedWallpaper = "beach.png", AvailableLogos = new List<string>(), SelectedLogo = string.Empty }
            };
            return device;
        }
    }
}
