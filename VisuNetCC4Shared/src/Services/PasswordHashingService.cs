using System;
using System.Security.Cryptography;
using System.Text;

namespace VisuNetCC4.Shared.Services
{
    /// <summary>
    /// Hashes passwords for storage and for the device login: SHA-256 of the UTF-8 text, Base64.
    /// </summary>
    public static class PasswordHashingService
    {
        public static string HashPassword(string password)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty)));
            }
        }
    }
}
