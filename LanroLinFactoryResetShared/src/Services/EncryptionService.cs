/*
 * Encrypts and decrypts strings with AES, using a 256-bit key built from the device ID and a fixed
 * IV, and returns or accepts Base64 text. Versioned overloads pick the key source: scripts up to
 * 1.0.0 use the ID that includes MAC addresses, and 1.1.0 and later use the one without. Because
 * key and IV are fixed for a device, the same plaintext always encrypts to the same text, which
 * AutoRunSignatureService relies on when it compares recomputed signatures. Text encrypted on one
 * device decrypts correctly elsewhere only if the device IDs give the same key.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Collections.ObjectModel;
using LanroLin.FactoryReset.Shared.Converter;

namespace LanroLin.FactoryReset.Shared.Services
{
    public class EncryptionService
    {
        /// <summary>
        /// Given in bits; KEY_SIZE / 8 gives the 32-byte key length.
        /// </summary>
        private const int KEY_SIZE = 256;
        /// <summary>
        /// The initialization vector for AES
        /// </summary>
        public static readonly ReadOnlyCollection<byte> AES_IV = new ReadOnlyCollection<byte>(new byte[] {
                    0x4f, 0xb4, 0x16, 0xde, 0xc2, 0xea, 0xb7, 0x2e,
                    0xd, 0xee, 0xd9, 0x55, 0x8, 0x6d, 0x3b, 0xf7
        }); // 128 bit

        public static string Encrypt(string plainText)
        {
            return Encrypt110(plainText);
        }

        public static string Encrypt(string plainText, Version autoRunScriptVersion)
        {
            // A Version parsed from "1.0" has an undefined build and sorts below 1.0.0, so it
            // takes the 1.0.0 path; versions between 1.0.0 and 1.1.0 fall through to the 1.1.0
            // key.
            if (autoRunScriptVersion <= new Version(1, 0, 0))
            {
                return Encrypt100(plainText);
            }
            else if (autoRunScriptVersion >= new Version(1, 1, 0))
            {
                return Encrypt110(plainText);
            }
            else
            {
                return Encrypt110(plainText);
            }
        }

        public static string Encrypt100(string plainText)
        {
            byte[] key = GetHardwareId100();
            // ToArray gives AES a plain array copy of the read-only IV.
            byte[] encryptedText = EncryptStringToBytes(plainText, key, AES_IV.ToArray());
            return ByteArrayConverter.ByteArrayToBase64String(encryptedText);
        }

        public static string Encrypt110(string plainText)
        {
            byte[] key = GetHardwareId110();
            byte[] encryptedText = EncryptStringToBytes(plainText, key, AES_IV.ToArray());
            return ByteArrayConverter.ByteArrayToBase64String(encryptedText);
        }

        public static string Decrypt(string encryptedTextBase64)
        {
            return Decrypt110(encryptedTextBase64);
        }

        public static string Decrypt(string encryptedTextBase64, Version autoRunScriptVersion)
        {
            if (autoRunScriptVersion <= new Version(1, 0, 0))
            {
                return Decrypt100(encryptedTextBase64);
            }
            else if (autoRunScriptVersion >= new Version(1, 1, 0))
            {
                return Decrypt110(encryptedTextBase64);
            }
            else
            {
                // The in-between case also ends in Decrypt110, matching Encrypt.
                return Decrypt(encryptedTextBase64);
            }
        }

        public static string Decrypt100(string encryptedTextBase64)
        {
            byte[] key = GetHardwareId100();

            byte[] encryptedText = ByteArrayConverter.Base64StringToByteArray(encryptedTextBase64);
            return DecryptStringFromBytes(encryptedText, key, AES_IV.ToArray());
        }
        public static string Decrypt110(string encryptedTextBase64)
        {
            byte[] key = GetHardwareId110();

            byte[] encryptedText = ByteArrayConverter.Base64StringToByteArray(encryptedTextBase64);
            return DecryptStringFromBytes(encryptedText, key, AES_IV.ToArray());
        }

        private static byte[] GetHardwareId100()
        {
            byte[] key = new byte[KEY_SIZE / 8];
            byte[] hardwareId = ByteArrayConverter.StringToByteArray(DeviceIdService.GetDeviceId100());

            int maxLength = 0;

            // At most 32 bytes are copied: a longer ID is cut to its first 32 bytes, and a 20-byte
            // ID fills key[0..19] and leaves the rest zero.
            if (hardwareId.Length >= KEY_SIZE / 8)
            {
                maxLength = KEY_SIZE / 8;
            }
            else
            {
                maxLength = hardwareId.Length;
            }

            for (int i = 0; i < maxLength; ++i)
            {
                key[i] = hardwareId[i];
            }

            return key;
        }

        private static byte[] GetHardwareId110()
        {
            byte[] key = new byte[KEY_SIZE / 8];
            byte[] hardwareId = ByteArrayConverter.StringToByteArray(DeviceIdService.GetDeviceId110());

            int maxLength = 0;

            if(hardwareId.Length >= KEY_SIZE / 8)
            {
                maxLength = KEY_SIZE / 8;
            }
            else
            {
                maxLength = hardwareId.Length;
            }

            for(int i = 0; i < maxLength; ++i)
            {
                key[i] = hardwareId[i];
            }

            return key;
        }

        public static byte[] EncryptStringToBytes(string plainText, byte[] key, byte[] iv)
        {
            // Null or empty input gives an empty array, which DecryptStringFromBytes maps back to
            // an empty string, so an empty value round-trips without touching AES.
            if (string.IsNullOrEmpty(plainText))
                return new byte[0];

            using (AesManaged aesAlg = new AesManaged
            {
                Key = key,
                IV = iv
            })
            using (ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key,
                                                                       aesAlg.IV))
            using (MemoryStream msEncrypt = new MemoryStream())
            using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
            {
                byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
                csEncrypt.Write(plainBytes, 0, plainBytes.Length);
                // FlushFinalBlock writes the padded last block; without it, ToArray would miss the
                // final bytes.
                csEncrypt.FlushFinalBlock();
                return msEncrypt.ToArray();
            }
        }

        public static string DecryptStringFromBytes(byte[] cipherText, byte[] key, byte[] iv)
        {
            if (cipherText == null || !cipherText.Any())
                return string.Empty;

            using (AesManaged aesAlg = new AesManaged
            {
                Key = key,
                IV = iv
            })
            using (ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV))
            using (MemoryStream msDecrypt = new MemoryStream())
            using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write))
            {
                csDecrypt.Write(cipherText, 0, cipherText.Length);
                // FlushFinalBlock checks and strips the padding, so a wrong key usually fails here
                // with a CryptographicException instead of returning text.
                csDecrypt.FlushFinalBlock();
                byte[] plainBytes = msDecrypt.ToArray();
                // Bytes are read as UTF-8, matching EncryptStringToBytes.
                return Encoding.UTF8.GetString(plainBytes);
            }
        }
    }
}
