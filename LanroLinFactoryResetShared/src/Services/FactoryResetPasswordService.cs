/*
 * Hashes passwords with PBKDF2 (100,000 iterations, 32-byte output) and creates random 16-byte
 * salts, both returned as Base64.
 */
using System;
using System.Security.Cryptography;

namespace LanroLin.FactoryReset.Shared.Services
{
    public static class FactoryResetPasswordService
    {
        public const int SALT_SIZE = 16;
        public const int HASH_SIZE = 32;
        public const int ITERATIONS = 100000;

        public static string HashPassword(string password, string salt)
        {
            // The salt must be Base64, as GenerateSalt returns it; other text throws
            // FormatException. The same password and salt always give the same hash.
            var saltBytes = Convert.FromBase64String(salt);
            var rfc2898 = new Rfc2898DeriveBytes(password, saltBytes, ITERATIONS);

            return Convert.ToBase64String(rfc2898.GetBytes(HASH_SIZE));
        }

        public static string GenerateSalt()
        {
            var randomNumberGenerator = new RNGCryptoServiceProvider();

            var salt = new byte[SALT_SIZE];
            randomNumberGenerator.GetBytes(salt);

            return Convert.ToBase64String(salt);
        }
    }
}
