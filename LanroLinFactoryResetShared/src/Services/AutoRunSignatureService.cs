/*
 * Creates, deletes and checks a signature file stored next to the auto-run script under the script
 * path plus ".signature". The signature is the script's SHA-512 hash, turned into text and
 * encrypted with EncryptionService, whose key comes from device hardware IDs; the script version
 * selects the 1.0.0 or 1.1.0 scheme. Verification never decrypts: it recomputes the value and
 * compares strings. This works because the same key and fixed IV always give the same ciphertext
 * for the same input. A signature therefore only matches on a device whose IDs produce the same
 * key.
 */
using System;
using System.IO;
using LanroLin.FactoryReset.Shared.Converter;
using LanroLin.FactoryReset.Shared.Exceptions;
using LanroLin.FactoryReset.Shared.Models.AutoRunScript;

namespace LanroLin.FactoryReset.Shared.Services
{
    /// <summary>
    /// Provides methods to create and verify the signature for the autorunscript.
    /// </summary>
    public class AutoRunSignatureService
    {
        /// <summary>
        /// Creates the signature for the AutoRunScript.
        /// </summary>
        /// <param name="autoRunScriptFilePath"></param>
        /// <param name="autoRunScriptVersion"></param>
        public static void CreateSignature(string autoRunScriptFilePath, string autoRunScriptVersion)
        {
            if (!File.Exists(autoRunScriptFilePath))
            {
                throw new AutoRunSignatureMissingFileException("Could not find the AutoRunScript: " + autoRunScriptFilePath);
            }

            // The caller supplies the version here; it is not read from the file.
            if(!Version.TryParse(autoRunScriptVersion, out Version autoRunScriptVersionAsVersion))
            {
                throw new AutoRunScriptServiceSignatureException("Could not parse Autorunscript Version.");
            }

            string signatureFilePath = GetSignatureFilePath(autoRunScriptFilePath);

            string signatureValue = string.Empty;
            // Versions up to 1.0.0 use the older key and 1.1.0 and above use the newer one;
            // anything in between, such as 1.0.5, has no scheme and throws.
            if(autoRunScriptVersionAsVersion <= new Version(1, 0, 0))
            {
                signatureValue = CalculateSignature100(autoRunScriptFilePath);
            }
            else if (autoRunScriptVersionAsVersion >= new Version(1, 1, 0))
            {
                signatureValue = CalculateSignature110(autoRunScriptFilePath);
            }
            else
            {
                throw new AutoRunScriptServiceSignatureException("Could not find a compatible calculation.");
            }

            // Any old signature is removed first so the file holds only the new value.
            if(File.Exists(signatureFilePath))
            {
                File.Delete(signatureFilePath);
            }

            using (StreamWriter signatureFileWriter = File.CreateText(signatureFilePath))
            {
                signatureFileWriter.Write(signatureValue);
            }
        }

        /// <summary>
        /// Deletes the signature.
        /// </summary>
        /// <param name="autoRunScriptFilePath"></param>
        public static void DeleteSignature(string autoRunScriptFilePath)
        {
            string signatureFilePath = GetSignatureFilePath(autoRunScriptFilePath);
            if(File.Exists(signatureFilePath))
            {
                File.Delete(signatureFilePath);
            }
        }

        /// <summary>
        /// Verifies the signature for the AutoRunScript.
        /// </summary>
        /// <param name="autoRunScriptFilePath"></param>
        /// <returns></returns>
        public static bool VerifySignature(string autoRunScriptFilePath)
        {
            if (!File.Exists(autoRunScriptFilePath))
            {
                throw new AutoRunSignatureMissingFileException("Could not find the AutoRunScript: " + autoRunScriptFilePath);
            }

            // The version that picks the scheme is read from the file being verified, unlike
            // CreateSignature, which takes it as an argument.
            AutoRunScript autoRunScript = AutoRunScriptService.DeserializeAutoRunScript(autoRunScriptFilePath);

            if (autoRunScript == null || autoRunScript.Version == null)
            {
                throw new AutoRunSignatureMissingFileException("Could not deserialize AutoRunScript: " + autoRunScriptFilePath);
            }

            if (!Version.TryParse(autoRunScript.Version, out Version autoRunScriptVersion))
            {
                throw new AutoRunSignatureMissingFileException("Could not parse AutoRunScript version: " + autoRunScriptFilePath);
            }

            // This stays false for versions strictly between 1.0.0 and 1.1.0, so such a script
            // never verifies.
            bool isSignatureVerified = false;

            if (autoRunScriptVersion <= new Version(1, 0, 0))
            {
                isSignatureVerified = VerifySignature100(autoRunScriptFilePath);
            }
            else if (autoRunScriptVersion >= new Version(1, 1, 0))
            {
                isSignatureVerified = VerifySignature110(autoRunScriptFilePath);
            }

            return isSignatureVerified;
        }

        private static bool VerifySignature100(string autoRunScriptFilePath)
        {
            string signatureFilePath = GetSignatureFilePath(autoRunScriptFilePath);

            string signatureNew = CalculateSignature100(autoRunScriptFilePath);
            string signatureExisting = string.Empty;
            // File.OpenText throws when the signature file is missing, so an unsigned script ends
            // in an exception rather than in false.
            using (StreamReader signatureFileReader = File.OpenText(signatureFilePath))
            {
                signatureExisting = signatureFileReader.ReadToEnd();
            }

            // The stored text must match character for character.
            return string.Equals(signatureNew, signatureExisting, StringComparison.Ordinal);
        }

        private static bool VerifySignature110(string autoRunScriptFilePath)
        {
            string signatureFilePath = GetSignatureFilePath(autoRunScriptFilePath);

            string signatureNew = CalculateSignature110(autoRunScriptFilePath);
            string signatureExisting = string.Empty;
            using (StreamReader signatureFileReader = File.OpenText(signatureFilePath))
            {
                signatureExisting = signatureFileReader.ReadToEnd();
            }

            return string.Equals(signatureNew, signatureExisting, StringComparison.Ordinal);
        }

        /// <summary>
        /// Both signature paths come from this method, so changing the suffix makes existing
        /// signature files unreachable.
        /// </summary>
        private static string GetSignatureFilePath(string autoRunScriptFilePath)
        {
            return autoRunScriptFilePath + ".signature";
        }

        private static string CalculateSignature100(string autoRunScriptFilePath)
        {
            // Hash, then text, then encryption with the 1.0.0 hardware key; the result is Base64.
            return EncryptionService.Encrypt100(ByteArrayConverter.ByteArrayToString(HashService.HashFileSHA512(autoRunScriptFilePath)));
        }

        private static string CalculateSignature110(string autoRunScriptFilePath)
        {
            // Same chain, but keyed by the 1.1.0 device ID, which leaves out the MAC addresses.
            return EncryptionService.Encrypt110(ByteArrayConverter.ByteArrayToString(HashService.HashFileSHA512(autoRunScriptFilePath)));
        }
    }
}
