/*
 * Exercises the autorun script file service. A script written with SerializeAutoRunScript reads
 * back through DeserializeAutoRunScript with every setting intact, and failures while reading or
 * writing come out as the service's own serialize and deserialize exceptions rather than raw IO or
 * XML errors. Each test creates its own temp file and deletes it in finally, so a run leaves
 * nothing behind.
 */
using System;
using System.IO;
using LanroLin.FactoryReset.Shared.Exceptions;
using LanroLin.FactoryReset.Shared.Models;
using LanroLin.FactoryReset.Shared.Models.AutoRunScript;
using LanroLin.FactoryReset.Shared.Services;
using Xunit;

namespace VisuNetCC4.Tests.FactoryReset
{
    public class AutoRunScriptServiceTests
    {
        [Fact]
        public void SavedScriptReadsBackWithItsSettings()
        {
            var path = Path.GetTempFileName();
            try
            {
                var script = new AutoRunScript
                {
                    Version = "1.0.0",
                    AutoRunType = AutoRunType.ApplyImage,
                    NetworkShareParameters = new NetworkShareParameters { Path = @"\\srv\share", Username = "u", Password = "cGFzcw==" },
                    NetworkInterfaceDatas = new[] { new NetworkInterfaceData { IpAddress = "1.2.3.4", Dhcp = true } },
                    ImageFilePath = @"\\srv\share\x.pfimage"
                };

                AutoRunScriptService.SerializeAutoRunScript(path, script);
                var loaded = AutoRunScriptService.DeserializeAutoRunScript(path);

                // The raw file is checked as well as the loaded object, which shows the enum is
                // stored as its name inside an element, not as a number.
                Assert.Contains("<AutoRunType>ApplyImage</AutoRunType>", File.ReadAllText(path));
                Assert.Equal("1.0.0", loaded.Version);
                Assert.Equal(AutoRunType.ApplyImage, loaded.AutoRunType);
                // The password string comes back exactly as it was stored, so nothing is changed
                // on the way through the file.
                Assert.Equal("cGFzcw==", loaded.NetworkShareParameters.Password);
                Assert.Equal("1.2.3.4", Assert.Single(loaded.NetworkInterfaceDatas).IpAddress);
                Assert.True(loaded.NetworkInterfaceDatas[0].Dhcp);
                Assert.Equal(@"\\srv\share\x.pfimage", loaded.ImageFilePath);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void FileErrorsAreWrapped()
        {
            var path = Path.GetTempFileName();
            var missingFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "autorunscript.xml");
            try
            {
                // An AutoRunType of 2x is neither a known name nor a number, so the file cannot be
                // read as a script.
                File.WriteAllText(path, "<AutoRunScript><AutoRunType>2x</AutoRunType></AutoRunScript>");

                Assert.Throws<AutoRunScriptDeserializeException>(() => AutoRunScriptService.DeserializeAutoRunScript(path));
                // A path inside a folder that does not exist gives the wrapped exception on both
                // read and write, so callers only need to catch the service exceptions.
                Assert.Throws<AutoRunScriptDeserializeException>(() => AutoRunScriptService.DeserializeAutoRunScript(missingFolder));
                Assert.Throws<AutoRunScriptSerializeException>(() => AutoRunScriptService.SerializeAutoRunScript(missingFolder, new AutoRunScript()));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void WithoutRecoveryDriveTheScriptPathIsNotFound()
        {
            // The test machine is expected to have no recovery drive, so finding the script's
            // location throws DriveNotFoundException instead of returning false.
            Assert.Throws<DriveNotFoundException>(() => AutoRunScriptService.IsAutoRunScriptAvailable());
        }
    }
}
