/*
 * Without a recovery drive the configuration can be neither read nor saved, and both the
 * Configuration property and SaveConfiguration throw the load exception.
 */
using LanroLin.FactoryReset.Shared.Exceptions;
using LanroLin.FactoryReset.Shared.Services;
using Xunit;

namespace VisuNetCC4.Tests.FactoryReset
{
    public class ConfigurationServiceTests
    {
        [Fact]
        public void WithoutRecoveryDriveNoConfigurationIsLoadedOrSaved()
        {
            Assert.Throws<ConfigurationServiceLoadException>(() => ConfigurationService.Configuration);
            Assert.Throws<ConfigurationServiceLoadException>(() => ConfigurationService.SaveConfiguration());
        }
    }
}
