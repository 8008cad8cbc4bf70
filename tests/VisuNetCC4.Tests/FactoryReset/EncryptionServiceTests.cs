/*
 * Checks the encryption service's string helpers with a fixed key and its fixed AES_IV: a round
 * trip to an exact ciphertext, empty input, and decryption with a different key.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using LanroLin.FactoryReset.Shared.Services;
using Xunit;

namespace VisuNetCC4.Tests.FactoryReset
{
    public class EncryptionServiceTests
    {
        private static readonly byte[] ZeroKey = new byte[32];

        [Fact]
        public void TextIsAes256CbcWithTheFixedIv()
        {
            // ToArray copies the IV, so the test passes its own array rather than the service's.
            var iv = EncryptionService.AES_IV.ToArray();

            var encrypted = EncryptionService.EncryptStringToBytes("secret", ZeroKey, iv);

            // The exact expected ciphertext pins the cipher mode, the padding and the IV, and any
            // change to these changes this value.
            Assert.Equal("SUDtNWese4eLHpNnwn5ehg==", Convert.ToBase64String(encrypted));
            Assert.Equal("secret", EncryptionService.DecryptStringFromBytes(encrypted, ZeroKey, iv));
        }

        [Fact]
        public void EmptyTextStaysEmptyAndAWrongKeyFails()
        {
            var iv = EncryptionService.AES_IV.ToArray();
            var otherKey = Enumerable.Repeat((byte)1, 32).ToArray();

            // Empty text encrypts to no bytes at all, not to a padding block, and no bytes decrypt
            // back to the empty string.
            Assert.Empty(EncryptionService.EncryptStringToBytes("", ZeroKey, iv));
            Assert.Equal(string.Empty, EncryptionService.DecryptStringFromBytes(new byte[0], ZeroKey, iv));
            // Here a different key throws CryptographicException instead of returning text.
            Assert.Throws<CryptographicException>(() => EncryptionService.DecryptStringFromBytes(Convert.FromBase64String("SUDtNWese4eLHpNnwn5ehg=="), otherKey, iv));
        }
    }
}
