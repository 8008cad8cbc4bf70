using VisuNetCC4.Shared.Helper;
using Xunit;

namespace VisuNetCC4.Tests.Shared
{
    public class AesEncryptionTests
    {
        [Fact]
        public void EncryptedStringDecryptsToTheSameText()
        {
            var encrypted = AesEncryption.EncryptStringToBytes("secret password");

            Assert.NotEqual(System.Text.Encoding.UTF8.GetBytes("secret password"), encrypted);
            Assert.Equal("secret password", AesEncryption.DecryptStringFromBytes(encrypted));
        }
    }
}
