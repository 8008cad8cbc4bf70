using Microsoft.Win32;
using VisuNetCC4.Infrastructure.DataTypes;
using VisuNetCC4.Infrastructure.Services;
using Xunit;

namespace VisuNetCC4.Tests.Infrastructure
{
    [Collection("App")]
    public class VisuNetCCSettingsServiceTests
    {
        [Fact]
        public void SavedSettingsAreReadBackAndDefaultsAreRestored()
        {
            var service = VisuNetCCSettingsService.Instance;
            var saved = service.GetVisuNetCCSettings();
            try
            {
                service.SetVisuNetCCSettings(new VisuNetCcSettings
                {
                    OpenCloseTimeout = 11,
                    ConnectionTimeout = 22,
                    RefreshCycleTimeout = 33,
                    MaintenanceAccessTimeout = 44,
                    MaxSimultaneousActions = 3
                });

                var read = service.GetVisuNetCCSettings();
                Assert.Equal(new[] { 11, 22, 33, 44, 3 }, new[] { read.OpenCloseTimeout, read.ConnectionTimeout, read.RefreshCycleTimeout, read.MaintenanceAccessTimeout, read.MaxSimultaneousActions });
                Assert.Equal(22, service.ConnectionTimeout);
                Assert.Equal(3, service.MaxSimultaneousActions);

                using (var key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ExampleVendor\VisuNetCC", true))
                {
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
