/*
 * Tests how image compatibility is decided and how a device's own image info is built from its
 * files. The Device helper builds the device side, whose only compatible version is its own, and
 * the Image helper builds an image of a given type whose serial never matches a device unless a
 * test sets it. IsCompatible accepts official and clone images whose list names the device's EDM
 * base, while IsBackupFromDevice matches backups by serial. GetImageInfoDataFromDevice reads a
 * key=value image file and a serial file, and falls back to a shell config for the serial.
 */
using System.Collections.Generic;
using System.IO;
using LanroLin.FactoryReset.Shared.Models;
using LanroLin.FactoryReset.Shared.Services;
using Xunit;

namespace VisuNetCC4.Tests.FactoryReset
{
    public class ImageCompatibilityServiceTests
    {
        /// <summary>
        /// Builds device info whose only compatible version is its own, with SN1 as the default
        /// serial.
        /// </summary>
        private static ImageInfoFileModel Device(string version, string serial = "SN1")
        {
            return new ImageInfoFileModel { Version = version, Serial = serial, CompatibleVersions = new List<string> { version } };
        }

        /// <summary>
        /// The serial "other" keeps serial matching out of the compatibility tests unless a test
        /// overrides it.
        /// </summary>
        private static ImageInfoFileModel Image(ImageType type, params string[] compatibleVersions)
        {
            return new ImageInfoFileModel { ImageType = type, Serial = "other", CompatibleVersions = new List<string>(compatibleVersions) };
        }

        [Fact]
        public void OfficialImageForTheSameEdmBaseIsCompatible()
        {
            // The device 18-123456B matches the image entry 18-123456 because only the base before
            // the version letter is compared.
            Assert.True(ImageCompatibilityService.IsCompatible(Device("18-123456B"), Image(ImageType.PFOfficial, "18-123456")));
        }

        [Fact]
        public void OnlyOfficialOrCloneImagesWithAMatchingEntryAreCompatible()
        {
            var device = Device("18-123456B");

            // A clone passes when any one entry matches, and the entry 18-123456b still matches
            // the device 18-123456B, so case does not matter.
            Assert.True(ImageCompatibilityService.IsCompatible(device, Image(ImageType.Clone, "18-654321", "18-123456b")));
            // 118-123456 is a different base, not a suffix match, so an official image that lists
            // only it and an unrelated number is refused.
            Assert.False(ImageCompatibilityService.IsCompatible(device, Image(ImageType.PFOfficial, "18-654321", "118-123456")));
            // Backup and unknown images are never compatible through this check, even with a
            // matching entry, because backups go through IsBackupFromDevice.
            Assert.False(ImageCompatibilityService.IsCompatible(device, Image(ImageType.Backup, "18-123456")));
            Assert.False(ImageCompatibilityService.IsCompatible(device, Image(ImageType.Unknown, "18-123456")));
        }

        [Fact]
        public void BackupMatchesTheDeviceSerialIgnoringCaseAndSpaces()
        {
            var backup = Image(ImageType.Backup);
            // The padded lowercase serial still matches the device's SN1, so serials are trimmed
            // and compared without regard to case.
            backup.Serial = " sn1 ";
            var clone = Image(ImageType.Clone);
            clone.Serial = "SN1";

            Assert.True(ImageCompatibilityService.IsBackupFromDevice(Device("18-1"), backup));
            Assert.False(ImageCompatibilityService.IsBackupFromDevice(Device("18-1", "SN2"), backup));
            // A clone with exactly the device's serial is still refused, so only backup images
            // count here.
            Assert.False(ImageCompatibilityService.IsBackupFromDevice(Device("18-1"), clone));
        }

        [Fact]
        public void DeviceInfoIsReadFromTheImageAndSerialFiles()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                var rmImage = Path.Combine(folder, "rmImage.txt");
                var serial = Path.Combine(folder, "serial.txt");
                // The file holds a section header, which is skipped, plus key=value lines and a
                // semicolon list whose empty entry is dropped.
                File.WriteAllText(rmImage, "[Image]\r\ndescription=Panel\r\nVersion=18-123456B\r\nCompatibleVersions=18-123456A;;18-654321\r\n");
                File.WriteAllText(serial, "Serial=SN1\r\nTouch=PCAP\r\n");

                // The shell config path points nowhere, and the serial file alone supplies the
                // serial.
                var info = ImageCompatibilityService.GetImageInfoDataFromDevice(ImageType.Backup, rmImage, serial, Path.Combine(folder, "none.xml"));

                Assert.Equal(ImageType.Backup, info.ImageType);
                Assert.Equal("Panel", info.Description);
                Assert.Equal("18-123456B", info.Version);
                // The device's own version is appended after the two listed entries, giving three
                // versions that end in 18-123456B.
                Assert.Equal(new[] { "18-123456A", "18-654321", "18-123456B" }, info.CompatibleVersions);
                Assert.Equal("SN1", info.Serial);
                Assert.Equal("PCAP", info.Touch);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SerialFallsBackToTheShellConfigAndTouchToNone()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                var rmImage = Path.Combine(folder, "rmImage.txt");
                var shellConfig = Path.Combine(folder, "shell.xml");
                // The file has no section header and no description line, and the description
                // comes back empty rather than null.
                File.WriteAllText(rmImage, "Version=18-123456\r\nCompatibleVersions=18-123456\r\n");
                // The shell config holds the serial as escaped markup inside a Value element.
                File.WriteAllText(shellConfig, "<Value>&lt;SerialNumber&gt;SN2&lt;/SerialNumber&gt;</Value>");

                var info = ImageCompatibilityService.GetImageInfoDataFromDevice(ImageType.Backup, rmImage, Path.Combine(folder, "none.txt"), shellConfig);

                Assert.Equal("SN2", info.Serial);
                // With no serial file there is no touch type either, so it defaults to the text
                // None.
                Assert.Equal("None", info.Touch);
                Assert.Equal(string.Empty, info.Description);
                // A device version that is already listed is not added a second time.
                Assert.Equal(new[] { "18-123456" }, info.CompatibleVersions);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
