/*
 * Checks that HashFileSHA512 returns the SHA-512 digest of a file's raw bytes and reports a null
 * or absent path with its own missing-file exception.
 */
using System;
using System.IO;
using LanroLin.FactoryReset.Shared.Exceptions;
using LanroLin.FactoryReset.Shared.Services;
using Xunit;

namespace VisuNetCC4.Tests.FactoryReset
{
    public class HashServiceTests
    {
        [Fact]
        public void FileHashIsSha512OfItsBytes()
        {
            var path = Path.GetTempFileName();
            try
            {
                // WriteAllText writes these three characters with no byte order mark, so the file
                // holds exactly the bytes the expected digest covers.
                File.WriteAllText(path, "abc");

                var hash = HashService.HashFileSHA512(path);

                // BitConverter gives uppercase hex pairs separated by dashes, and removing the
                // dashes leaves the 128-digit form.
                Assert.Equal("DDAF35A193617ABACC417349AE20413112E6FA4E89A97EA20A9EEEE64B55D39A2192992A274FC1A836BA3C23A3FEEBBD454D4423643CE80E2A9AC94FA54CA49F", BitConverter.ToString(hash).Replace("-", ""));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MissingFileIsReported()
        {
            // A null path is reported as a missing file, the same as a path that does not exist.
            Assert.Throws<HashServiceMissingFileException>(() => HashService.HashFileSHA512(null));
            Assert.Throws<HashServiceMissingFileException>(() => HashService.HashFileSHA512(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))));
        }
    }
}
