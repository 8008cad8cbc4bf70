/*
 * String checks for proposed computer names: a forbidden-character scan, an all-digits test and a
 * case-insensitive match against reserved account and group names. Each returns false for null,
 * empty or whitespace-only input, so callers must test emptiness separately. The checks are
 * independent and can be combined in any order.
 */
using System.Collections.Generic;
using System.Linq;


namespace VisuNetCC4.Shared.Helper
{
    public static class ComputerNameValidationStringExtensions
    {
        /// <summary>
        /// Space is listed, so any name with an embedded space counts as invalid.
        /// </summary>
        private static readonly List<char> disallowedComputerNameCharacters =
            new List<char>
            {
                '.', '\\', '/', ':', '*', '?', '"', '<',
                '>', '|', ',', '~', '!', '@', '#', '$', '%',
                '^', '&', '\'', '(', ')', '{', '}', '_', ' ', '`', '´', ';', '°'
            };

        /// <summary>
        /// Matched against the whole name only; a name that merely contains one of these words,
        /// such as SERVERROOM, passes.
        /// </summary>
        private static readonly List<string> reservedComputerNameWords =
            new List<string>
            {
                "ANONYMOUS", "AUTHENTICATED USER", "BATCH", "BUILTIN",
                "CREATOR GROUP", "CREATOR GROUP SERVER", "CREATOR OWNER", "CREATOR OWNER SERVER",
                "DIALUP", "DIGEST AUTH", "INTERACTIVE", "INTERNET", "LOCAL", "LOCAL SYSTEM", "NETWORK",
                "NETWORK SERVICE", "NT AUTHORITY", "NT DOMAIN", "NTLM AUTH", "NULL", "PROXY",
                "REMOTE INTERACTIVE", "RESTRICTED", "SCHANNEL AUTH", "SELF", "SERVER", "SERVICE",
                "SYSTEM", "TERMINAL SERVER", "THIS ORGANIZATION", "USERS", "WORLD"
            };
        
        public static bool ContainsInvalidCharactersForComputerName(this string computerName)
        {
            if (string.IsNullOrWhiteSpace(computerName))
            {
                return false;
            }

            var result = false;

            foreach (var item in disallowedComputerNameCharacters)
            {
                if (computerName.Contains(item))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        public static bool ContainsAllNumbers(this string targetString)
        {
            if (string.IsNullOrWhiteSpace(targetString))
            {
                return false;
            }

            // char.IsDigit accepts any Unicode decimal digit, not only 0-9, so for example
            // Arabic-Indic digits also count.
            return targetString.All(char.IsDigit);
        }

        public static bool IsReservedComputerNameWord(this string computerName)
        {
            var result = false;

            if (string.IsNullOrWhiteSpace(computerName))
            {
                return false;
            }
            
            foreach (var item in reservedComputerNameWords)
            {
                // Ordinal ignore-case, so local and Local both match LOCAL.
                if (computerName.Equals(item, System.StringComparison.OrdinalIgnoreCase))
                {
                    result = true;
                    break;
                }
            }
            
            return result;
        }
    }
}
