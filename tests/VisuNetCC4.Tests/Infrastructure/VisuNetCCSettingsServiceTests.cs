/*
 * Checks that VisuNetCCSettingsService falls back to a setting's default when that setting's
 * registry value is missing, while the other values still come from the registry.
 */
using Microsoft.Win32;
using VisuNetCC4.Infrastructure.DataTypes;
using VisuNetCC4.Infrastructure.Services;
using Xunit;

namespace VisuNetCC4.Tests.Infrastructure
{
    /// <summary>
    /// Tests in the App collection never run in parallel with each other, so no other test there
    /// touches the same singleton and registry key meanwhile.
    /// </summary>
    [Collection("App")]
    public class VisuNetCCSettingsServiceTests
    {
        [Fact]
        public void AMissingValueFallsBackToItsDefault()
        {
            var service = VisuNetCCSettingsService.Instance;
            // The current settings are saved first and restored in finally, because the test
            // writes to the current user's real registry.
            var saved = service.GetVisuNetCCSettings();
            try
            {
                service.SetVisuNetCCSettings(new VisuNetCcSettings { ConnectionTimeout = 22, MaxSimultaneousActions = 3 });

                using (var key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ExampleVendor\VisuNetCC", true))
                {
                    // Deleting one value by hand leaves the value the service wrote for
                    // ConnectionTimeout in place.
                    key.DeleteValue(nameof(VisuNetCcSettings.MaxSimultaneousActions));
                }

                Assert.Equal(VisuNetCcSettings.Defaults.MaxSimultaneousActions, service.MaxSimultaneousActions);
                Assert.Equal(22, service.ConnectionTimeout);
            }
            finally
            {
                service.SetVisuNetCCSettings(saved);
            }
        }
    }
}
