/*
 * Checks the feature flags that XmlRMDeviceOfflineData.Capabilities exposes for a given
 * LastServiceVersion. Each flag is expected to switch on at one service version and stay off just
 * below it, and an empty version is expected to support nothing.
 */
using System;
using VisuNetCC4.Models;
using Xunit;

namespace VisuNetCC4.Tests.Models
{
    public class VersionCapabilityTesterTests
    {
        [Fact]
        public void EachFeatureStartsAtItsServiceVersion()
        {
            AssertStartsAt("1.1.9", "1.2", c => c.SupportsEditingAutoConnectInformation());
            AssertStartsAt("1.2.9", "1.3", c => c.SupportsOpeningTaskSwitcher());
            AssertStartsAt("2.0", "2.1", c => c.SupportSecureTunnelSettings());
            AssertStartsAt("2.1", "2.2", c => c.SupportsPrevisPinSetting());
            AssertStartsAt("2.2", "2.3", c => c.SupportsFactoryResetPassword());
            AssertStartsAt("2.3", "2.4", c => c.SupportsCleanup());
            AssertStartsAt("2.4", "2.5", c => c.SupportsAutoLogout());
        }

        [Fact]
        public void VolumeMixerIsOnlyEditableFrom12WithinVersion1()
        {
            Assert.False(Capabilities("1.1").SupportsEditingShowVolumeMixerApp());
            Assert.True(Capabilities("1.2").SupportsEditingShowVolumeMixerApp());
            // 2.0 is above 1.2 yet gives false, so this flag holds only within major version 1 and
            // is not a plain lower bound.
            Assert.False(Capabilities("2.0").SupportsEditingShowVolumeMixerApp());
        }

        [Fact]
        public void UnknownVersionSupportsNothing()
        {
            var capabilities = Capabilities(string.Empty);

            Assert.False(capabilities.SupportsEditingAutoConnectInformation());
            Assert.False(capabilities.SupportsEditingShowVolumeMixerApp());
        }

        private static void AssertStartsAt(string below, string at, Func<VersionCapabilityTester, bool> supports)
        {
            // Each version string is passed as the assertion message, so a failure names the
            // version that broke.
            Assert.False(supports(Capabilities(below)), below);
            Assert.True(supports(Capabilities(at)), at);
        }

        private static VersionCapabilityTester Capabilities(string serviceVersion)
        {
            return new XmlRMDeviceOfflineData { LastServiceVersion = serviceVersion }.Capabilities;
        }
    }
}
