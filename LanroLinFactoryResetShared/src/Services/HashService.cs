/*
 * Computes the SHA-512 hash of a file's contents, which AutoRunSignatureService turns into the
 * auto-run script's signature.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using LanroLin.FactoryReset.Shared.Exceptions;

namespace LanroLin.FactoryReset.Shared.Services
{
    /// <summary>
    /// Provides methods to hash files.
    /// </summary>
    public class HashService
    {

        /// <summary>
        /// Hashes the file using SHA512.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static byte[] HashFileSHA512(string filePath)
        {
            // A null path or a missing file is written to the console and then thrown as
            // HashServiceMissingFileException.
            if (filePath == null)
            {
                Console.WriteLine("Filepath is null. Could not Hash file.");
                throw new HashServiceMissingFileException("Filepath is null. Could not Hash file.");
            }

            if (!File.Exists(filePath))
            {
                Console.WriteLine("File at " + filePath + " does not exist. Could not hash file.");
                throw new HashServiceMissingFileException("File at " + filePath + " does not exist. Could not hash file.");
            }

            byte[] hash = null;

            using (SHA512 sha512 = SHA512.Create())
            {
                // The file is hashed as a stream, so it is never loaded into memory whole, and it
                // is opened for reading only.
                using (FileStream fileToHash = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    hash = sha512.ComputeHash(fileToHash);
                }
            }

            if(hash == null)
            {
                Console.WriteLine("Hash is null. Could not compute hash value.");
                throw new HashServiceNullException("Hash is null. Could not compute hash value.");
            }

            // The result is always 64 bytes.
            return hash;
        }
    }
}
