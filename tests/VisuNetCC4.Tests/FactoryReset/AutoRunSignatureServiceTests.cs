/*
 * Checks that the signature service validates its inputs before any signing work: both
 * CreateSignature and VerifySignature report a missing script file, and CreateSignature rejects a
 * version string it cannot parse.
 */
using System;
using System.IO;
using LanroLin.FactoryReset.Shared.Exceptions;
using LanroLin.FactoryReset.Shared.Services;
using Xunit;

namespace VisuNetCC4.Tests.FactoryReset
{
    public class AutoRunSignatureServiceTests
    {
        [Fact]
        public void MissingScriptOrUnreadableVersionIsRejectedBeforeSigning()
        {
            var missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var path = Path.GetTempFileName();
            try
            {
                Assert.Throws<AutoRunSignatureMissingFileException>(() => AutoRunSignatureService.CreateSignature(missing, "1.1.0"));
                Assert.Throws<AutoRunSignatureMissingFileException>(() => AutoRunSignatureService.VerifySignature(missing));
                Assert.Throws<AutoRunScriptServiceSignatureException>(() => AutoRunSignatureService.CreateSignature(path, "x"));
                // No signature file appears next to the script after the version is refused, so
                // the check runs before anything is written.
                Assert.False(File.Exists(path + ".signature"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
