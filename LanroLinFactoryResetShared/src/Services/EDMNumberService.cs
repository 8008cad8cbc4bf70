/*
 * Parses EDM numbers into a base number and a trailing version letter, and compares version
 * letters alphabetically, with A lowest and Z highest.
 */
using System.Text.RegularExpressions;

namespace LanroLin.FactoryReset.Shared.Services
{
    public class EDMNumberService
    {
        /// <summary>
        /// Returns the base number of the given EDM Number.
        /// The first 2 characters "18" plus the number and the sub number.
        /// </summary>
        /// <param name="edmNumber"></param>
        /// <returns></returns>
        public static string GetEDMBaseNumber(string edmNumber)
        {
            // Returns the first match anywhere in the input, or an empty string if there is none:
            // "18-123456-01B" gives "18-123456" and "118-42A" gives "118-42". At most six digits
            // are taken.
            string ptrnNumber = @"18-[0-9]{0,6}|118-[0-9]{0,6}";
            return Regex.Match(edmNumber, ptrnNumber).Value;
        }

        /// <summary>
        /// Returns the edm version of the edm number.
        /// The version can be a single character between A-Z at the end of the number.
        /// </summary>
        /// <param name="edmNumber"></param>
        /// <returns></returns>
        public static char GetEDMVersion(string edmNumber)
        {
            string ptrnVersion = @"[a-zA-Z]$";

            Match regMatch = Regex.Match(edmNumber, ptrnVersion);

            if(string.IsNullOrEmpty(regMatch.Value))
            {
                return '\0';
            }

            // Case is folded, so "18-1b" yields 'B'; an input without a trailing letter yields
            // '\0'.
            return regMatch.Value.ToUpper()[0];
        }

        /// <summary>
        /// Returns true if the current EDM Version is the same or higher as the referenced EDM Version.
        /// </summary>
        /// <param name="currentEDMVersion">The Version of the own EDM.</param>
        /// <param name="referenceEDMVersion">The License Version of the license EDM.</param>
        /// <returns></returns>
        public static bool IsEDMVersionHigherOrEqual(char currentEDMVersion, char referenceEDMVersion)
        {
            // '\0' means no version was found; a missing letter on either side never counts as
            // equal or higher.
            if (currentEDMVersion == '\0' || referenceEDMVersion == '\0')
            {
                return false;
            }

            if (currentEDMVersion == referenceEDMVersion)
            {
                return true;
            }

            currentEDMVersion = currentEDMVersion.ToString().ToUpper()[0];
            referenceEDMVersion = referenceEDMVersion.ToString().ToUpper()[0];

            // Walks from the reference letter up to Z looking for the current letter: with
            // reference 'B', current 'C' is found and 'A' is not.
            for (char c = referenceEDMVersion; c <= 'Z'; c++)
            {
                if (c == currentEDMVersion)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
