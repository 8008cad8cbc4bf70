/*
 * Verifies that GetDeepCopy duplicates an autorun script down to its nested share parameters and
 * interface array, so that editing the copy never reaches the original.
 */
using LanroLin.FactoryReset.Shared.Extensions;
using LanroLin.FactoryReset.Shared.Models;
using LanroLin.FactoryReset.Shared.Models.AutoRunScript;
using Xunit;

namespace VisuNetCC4.Tests.FactoryReset
{
    public class CopyExtensionsTests
    {
        [Fact]
        public void ScriptIsCopiedWithNothingShared()
        {
            var script = new AutoRunScript
            {
                AutoRunType = AutoRunType.CaptureBackupImage,
                NetworkShareParameters = new NetworkShareParameters { Path = @"\\srv\share", Password = "p" },
                NetworkInterfaceDatas = new[] { new NetworkInterfaceData { IpAddress = "1.2.3.4" } }
            };

            var copy = script.GetDeepCopy();
            // Changing nested members of the copy and then reading the original tells a deep copy
            // from a shallow one, because a shared reference would show the new values.
            copy.NetworkShareParameters.Password = "changed";
            copy.NetworkInterfaceDatas[0].IpAddress = "5.6.7.8";

            // Plain values and nested values left unchanged still match the original.
            Assert.Equal(AutoRunType.CaptureBackupImage, copy.AutoRunType);
            Assert.Equal(@"\\srv\share", copy.NetworkShareParameters.Path);
            Assert.Equal("p", script.NetworkShareParameters.Password);
            Assert.Equal("1.2.3.4", script.NetworkInterfaceDatas[0].IpAddress);
        }
    }
}
