using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Services;
using VisuNetServiceContracts;
using Xunit;

namespace VisuNetCC4.Tests.ProfileDialogs
{
    // LicenseInformationService accepts no key here (a blank key is no licence, any other key is
    // invalid), so these cases are the ones behind the licence gate: none of them may pass it.
    public class LicenseCheckerTests
    {
        private const string Key = "AAAA-BBBB-CCCC-DDDD";

        private static XmlRMDevice Device(DeviceOnlineData online, string[] offlineKeys, List<ProfileTypeInformation> profileTypes = null)
        {
            var device = new XmlRMDevice("127.0.0.1", 9000);
            device.OnlineData.DeviceOnlineData = online;
            device.OfflineData.ShellInformationData = new LanroLinInformation { ShellVersion = "5.2.0", LicenseKeys = offlineKeys, AvailableProfileTypes2 = profileTypes };
            return device;
        }

        [Fact]
        public void ControlCenterAndProfessionalChecksPassNoDeviceWithoutAValidKey()
        {
            var checker = new LicenseChecker();
            var devices = new[]
            {
                // Offline: no shell version online.
                Device(null, new[] { Key }),
                // No key lists at all.
                Device(new DeviceOnlineData { ShellVersion = "5.2.0" }, null),
                Device(new DeviceOnlineData { ShellVersion = "5.2.0", LicenseKeys = new string[0] }, new string[0]),
                Device(new DeviceOnlineData { ShellVersion = "5.2.0", LicenseKeys = new[] { " " } }, new[] { "" }),
                // An invalid key (0x101) shares the BasicMask bit with Professional (0xB00).
                Device(new DeviceOnlineData { ShellVersion = "5.2.0", LicenseKeys = new[] { Key } }, null),
                Device(new DeviceOnlineData { ShellVersion = "5.2.0", LicenseKeys = new string[0] }, new[] { Key }),
            };

            foreach (var device in devices)
            {
                Assert.False(checker.RmHasCCLicense(device));
                Assert.False(checker.RmHasProLicense(device));
            }
        }

        [Fact]
        public void ProfileTypeNeedsAllItsLicenceBitsFromAKey()
        {
            var checker = new LicenseChecker();
            var types = new List<ProfileTypeInformation>
            {
                new ProfileTypeInformation { Type = "Free", RequiredLicense = 0 },
                new ProfileTypeInformation { Type = "Basic", RequiredLicense = (uint)LicenseInfoEnum.Basic },
                new ProfileTypeInformation { Type = "BasicOnly", RequiredLicense = (uint)LicenseInfoEnum.BasicMask },
                new ProfileTypeInformation { Type = "Pro", RequiredLicense = (uint)LicenseInfoEnum.Professional },
            };
            var withoutKey = Device(null, new string[0], types);
            var withInvalidKey = Device(null, new[] { Key }, types);

            Assert.False(checker.RmHasLicenseForProfileType("Unknown", withoutKey));
            Assert.False(checker.RmHasLicenseForProfileType("Basic", withoutKey));
            Assert.False(checker.RmHasLicenseForProfileType("Basic", withInvalidKey));
            Assert.False(checker.RmHasLicenseForProfileType("Pro", withInvalidKey));
            // An invalid key (0x101) carries the basic bit, but an error code grants nothing.
            Assert.False(checker.RmHasLicenseForProfileType("BasicOnly", withInvalidKey));

            // A type that requires no bit needs no key, and an invalid key counts as none.
            Assert.True(checker.RmHasLicenseForProfileType("Free", withoutKey));
            Assert.True(checker.RmHasLicenseForProfileType("Free", withInvalidKey));
        }
    }
}
