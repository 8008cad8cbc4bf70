using VisuNetCC4.Infrastructure;
using VisuNetServiceContracts;
using Xunit;

namespace VisuNetCC4.Tests.Infrastructure
{
    public class DataContractCopierTests
    {
        [Fact]
        public void DeviceDataIsCopiedWithNothingShared()
        {
            var device = new LanroLinInformation
            {
                ComputerName = "PANEL-1",
                LicenseKeys = new[] { "key" },
                ProfilesInfo = new[] { new ProfileInformation { Name = "RDP", Type = "RDP", SettingsXml = "<Settings />" } }
            };

            var copy = DataContractCopier.GetDeepCopy(device);
            copy.ProfilesInfo[0].Name = "changed";
            copy.LicenseKeys[0] = "other";

            Assert.Equal("PANEL-1", copy.ComputerName);
            Assert.Equal("<Settings />", copy.ProfilesInfo[0].SettingsXml);
            Assert.Equal("RDP", device.ProfilesInfo[0].Name);
            Assert.Equal("key", device.LicenseKeys[0]);
        }
    }
}
