/*
 * Symmetric AES encryption of UTF-8 strings with a fixed shared key and IV, plus overloads that
 * take an explicit key and IV. The parameterless overloads copy the read-only collections into
 * fresh arrays on each call. Both directions push data through a write-mode CryptoStream into a
 * MemoryStream and return its contents. Empty input maps to empty output both ways, so an empty
 * string round-trips without touching the cipher.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;


namespace VisuNetCC4.Shared.Helper
{ 
    public static class AesEncryption
    {
        /// <summary>
        /// NEVER CHANGE! VALUE MAPPING TO VNC4CID DLL!
        /// </summary>
        public static readonly ReadOnlyCollection<byte> AES_KEY = 
            new ReadOnlyCollection<byte>(new byte[32] /* placeholder: insert the real 32-byte key */);

        /// <summary>
        /// NEVER CHANGE! VALUE MAPPING TO VNC4CID DLL!
        /// </summary>
        public static readonly ReadOnlyCollection<byte> AES_IV =
            new ReadOnlyCollection<byte>(new byte[16] /* placeholder: insert the real 16-byte IV */);

        public static byte[] EncryptStringToBytes(string plainText) =>
            EncryptStringToBytes(plainText, AES_KEY.ToArray(), AES_IV.ToArray());

        public static byte[] EncryptStringToBytes(string plainText, byte[] key, byte[] iv)
        {
            // Null and empty both give an empty array rather than ciphertext.
            if (string.IsNullOrEmpty(plainText))
            {
                return new byte[0];
            }

            // With CBC and the default PKCS7 padding the output is the UTF-8 length rounded up to
            // the next multiple of 16; for example 5 bytes give 16 and exactly 16 give 32.
            using (var aesAlg = new AesManaged
            {
                //AesManaged.CreateDecryptor method default always uses CipherMode.CBC
                Key = key,
                IV = iv
            })
            {
                using (var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV))
                {
                    MemoryStream msEncrypt = null;
                    try
                    {
                        msEncrypt = new MemoryStream();
                        byte[] returnBytes;
                        using (var csEncrypt =
                            new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
                            csEncrypt.Write(plainBytes, 0, plainBytes.Length);
                            // FlushFinalBlock writes the padded last block; without it the final
                            // bytes would be missing from ToArray.
                            csEncrypt.FlushFinalBlock();
                            returnBytes = msEncrypt.ToArray();
                            // Cleared because disposing the CryptoStream also disposes the
                            // MemoryStream; the finally block disposes it only when an exception
                            // came first.
                            msEncrypt = null;
                        }
                        // Return the encrypted bytes from the memory stream.
                        return returnBytes;
                    }
                    finally
                    {
                        msEncrypt?.Dispose();
                    }
                }
            }
        }

        public static string DecryptStringFromBytes(byte[] cipherText) =>
            DecryptStringFromBytes(cipherText, AES_KEY.ToArray(), AES_IV.ToArray());

        public static string DecryptStringFromBytes(byte[] cipherText, byte[] key, byte[] iv)
        {
            // Null or empty ciphertext yields an empty string.
            if (cipherText == null || !cipherText.Any())
            {
                return string.Empty;
            }

            using var aesAlg = new AesManaged
            {
                //AesManaged.CreateDecryptor method default always uses CipherMode.CBC
                Key = key,
                IV = iv
            };
            using var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
            MemoryStream msDecrypt = null;
            try
            {
                msDecrypt = new MemoryStream();
                using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write))
                {
                    csDecrypt.Write(cipherText, 0, cipherText.Length);
                    // Throws CryptographicException when the padding is invalid, for example with
                    // a wrong key or truncated input.
                    csDecrypt.FlushFinalBlock();
                    var outputBytes = msDecrypt.ToArray();
                    msDecrypt = null;
                    return Encoding.UTF8.GetString(outputBytes);
                }
            }
            finally
            {
                msDecrypt?.Dispose();
            }
        }
    }
}
