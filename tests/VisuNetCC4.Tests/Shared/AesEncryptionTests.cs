/*
 * Checks AesEncryption with a fixed 32-byte key of bytes 0 to 31 and a 16-byte IV of bytes 0 to
 * 15, so the ciphertext of a known string can be compared exactly. Null input gives an empty array
 * when encrypting and an empty string when decrypting, and decrypting with a key other than Key
 * must throw CryptographicException.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using VisuNetCC4.Shared.Helper;
using Xunit;

namespace VisuNetCC4.Tests.Shared
{
    public class AesEncryptionTests
    {
        private static readonly byte[] Key = Enumerable.Range(0, 32).Select(i => (byte)i).ToArray();
        private static readonly byte[] Iv = Enumerable.Range(0, 16).Select(i => (byte)i).ToArray();

        [Fact]
        public void TextIsUtf8UnderAesCbcWithTheGivenKey()
        {
            // Grüße contains non-ASCII letters, so the expected bytes also fix the text encoding.
            var encrypted = AesEncryption.EncryptStringToBytes("Grüße", Key, Iv);

            Assert.Equal("taH6ntyVU2XytiQrug06sg==", Convert.ToBase64String(encrypted));
            Assert.Equal("Grüße", AesEncryption.DecryptStringFromBytes(encrypted, Key, Iv));
        }

        [Fact]
        public void EmptyValuesStayEmptyAndAWrongKeyFails()
        {
            Assert.Empty(AesEncryption.EncryptStringToBytes(null, Key, Iv));
            Assert.Equal(string.Empty, AesEncryption.DecryptStringFromBytes(null, Key, Iv));
            Assert.Throws<CryptographicException>(() => AesEncryption.DecryptStringFromBytes(Convert.FromBase64String("taH6ntyVU2XytiQrug06sg=="), new byte[32], Iv));
        }
    }
}
