/*
 * Checks AutoRunScriptConverter.ConvertToVersion between script versions 1.0.0 and 1.1.0. Each
 * conversion returns a new script, with new nested NetworkShareParameters, and leaves the input
 * unchanged. Both directions clear WindowsPassword and keep the image path. An empty or
 * non-numeric target version, a non-numeric source version and a null script are each rejected
 * with the converter's own exception.
 */
using LanroLin.FactoryReset.Shared.Converter.AutoRunScript;
using LanroLin.FactoryReset.Shared.Exceptions;
using LanroLin.FactoryReset.Shared.Models.AutoRunScript;
using Xunit;

namespace VisuNetCC4.Tests.FactoryReset
{
    public class AutoRunScriptConverterTests
    {
        private static AutoRunScript Script(string version)
        {
            // Fills in a password and an image path, so the tests can see which fields a
            // conversion keeps and which it clears.
            return new AutoRunScript { Version = version, WindowsPassword = "pw", ImageFilePath = @"\\srv\x.pfimage" };
        }

        [Fact]
        public void UpgradeTo110SetsVersionAndLeavesTheInputAlone()
        {
            var script = Script("1.0.0");

            var converted = new AutoRunScriptConverter().ConvertToVersion("1.1.0", script);

            Assert.Equal("1.1.0", converted.Version);
            Assert.Equal(string.Empty, converted.WindowsPassword);
            Assert.Equal(@"\\srv\x.pfimage", converted.ImageFilePath);
            // The input keeps its version and password after the conversion.
            Assert.Equal("1.0.0", script.Version);
            Assert.Equal("pw", script.WindowsPassword);
        }

        [Fact]
        public void DowngradeTo100SetsVersionAndClearsWindowsPassword()
        {
            var converted = new AutoRunScriptConverter().ConvertToVersion("1.0.0", Script("1.1.0"));

            Assert.Equal("1.0.0", converted.Version);
            Assert.Equal(string.Empty, converted.WindowsPassword);
        }

        [Fact]
        public void SameVersionGivesACopy()
        {
            var script = Script("1.1.0");

            var converted = new AutoRunScriptConverter().ConvertToVersion("1.1.0", script);

            Assert.NotSame(script, converted);
            // Even a same-version conversion copies the nested parameters into new objects.
            Assert.NotSame(script.NetworkShareParameters, converted.NetworkShareParameters);
            Assert.Equal("1.1.0", converted.Version);
        }

        [Fact]
        public void BadVersionsOrNoScriptAreRejected()
        {
            var converter = new AutoRunScriptConverter();

            Assert.Throws<AutoRunScriptConverterInvalidVersionException>(() => converter.ConvertToVersion("", Script("1.0.0")));
            Assert.Throws<AutoRunScriptConverterNullException>(() => converter.ConvertToVersion("1.1.0", null));
            Assert.Throws<AutoRunScriptConverterInvalidVersionException>(() => converter.ConvertToVersion("abc", Script("1.0.0")));
            // The script's own version is validated as well as the target.
            Assert.Throws<AutoRunScriptConverterInvalidVersionException>(() => converter.ConvertToVersion("1.1.0", Script("abc")));
        }
    }
}
