using System;
using System.Text;

namespace LanroLin.FactoryReset.Shared.Converter
{
    /// <summary>
    /// Converts byte array to String and vice versa.
    /// </summary>
    public class ByteArrayConverter
    {
        /// <summary>
        /// Converts a string to a byte array.
        /// </summary>
        /// <param name="str">The string that will be converted</param>
        /// <returns>Returns the string as byte array</returns>
        public static byte[] StringToByteArray(string str)
        {
            // Throws ArgumentNullException on null input.
            return Encoding.UTF8.GetBytes(str);
        }

        /// <summary>
        /// Converts a byte array to a string.
        /// </summary>
        /// <param name="arr">Byte array that will be converted.</param>
        /// <returns>Returns the byte array as string</returns>
        public static string ByteArrayToString(byte[] arr)
        {
            // Invalid UTF-8 byte sequences come back as replacement characters, not as an
            // exception.
            return Encoding.UTF8.GetString(arr);
        }

        /// <summary>
        /// Converts Base64 string to a byte array.
        /// </summary>
        /// <param name="str">The string that will be converted.</param>
        /// <returns>Returns the string as byte array.</returns>
        public static byte[] Base64StringToByteArray(string str)
        {
            // Throws FormatException if the string is not valid Base64.
            return Convert.FromBase64String(str);
        }

        /// <summary>
        /// Converts a byte array to Base64 string.
        /// </summary>
        /// <param name="arr">Byte array that will be converted.</param>
        /// <returns>Returns the byte array as string</returns>
        public static string ByteArrayToBase64String(byte[] arr)
        {
            // Every 3 bytes become 4 characters, padded with '='; for example 5 bytes give 8
            // characters.
            return Convert.ToBase64String(arr);
        }
    }
}
