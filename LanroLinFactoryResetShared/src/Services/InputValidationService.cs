/*
 * Checks user input and throws a specific exception for the first rule it breaks: null, parsable
 * as XML, containing control characters, or longer than the configured maximum. The helper checks
 * can also be called on their own and return plain booleans.
 */
using LanroLin.FactoryReset.Shared.Exceptions;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System;

namespace LanroLin.FactoryReset.Shared.Services
{
    public class InputValidationService
    {
        /// <summary>
        /// Never returns false; every failure is reported by an exception, in the order null, XML,
        /// control characters, length.
        /// </summary>
        public static bool IsInputValid(string inputString)
        {
            if (inputString == null)
            {
                throw new InputValidationServiceNullException("Input text is null.");
            }

            if (IsXMLInput(inputString))
            {
                throw new InputValidationServiceXmlException("Input contains a xml structure, which is not allowed.");
            }

            if (HasCommandChars(inputString))
            {
                throw new InputValidationServiceCommandCharException("Input contains command chars.");
            }

            if (IsTooLong(inputString, FactoryResetSharedConstants.INPUT_MAX_LENGTH))
            {
                throw new InputValidationServiceMaxLengthException("Input is too long.");
            }

            return true;
        }

        public static bool IsXMLInput(string inputString)
        {
            try
            {
                // DTDs are parsed, but with XmlResolver null no external resources are fetched,
                // and entity expansion is capped at 10,000,000 characters.
                var settings = new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Parse, XmlResolver = null, MaxCharactersFromEntities = 10000000 };
                using (var stringReader = new System.IO.StringReader(inputString))
                using (var xmlReader = System.Xml.XmlReader.Create(stringReader, settings))
                {
                    // Only a complete, well-formed document counts: "<a/>" is XML, while plain
                    // text or "a<b" fails to load, and the catch below returns false.
                    System.Xml.Linq.XDocument doc = System.Xml.Linq.XDocument.Load(xmlReader);
                    if (doc == null)
                    {
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsTooLong(string inputString, int maxLength)
        {
            // Strictly greater, so input exactly at the maximum length passes.
            return inputString.Length > maxLength;
        }

        public static bool HasCommandChars(string inputString)
        {
            // Covers code points 0x00 to 0x1F and 0x7F, which include tab, CR and LF, so
            // multi-line input is rejected.
            var commandChars = new List<char>();

            // Add Control Chars
            for (int i = 0; i <= 0x1F; ++i)
            {
                commandChars.Add((char)i);
            }

            // Add DEL
            commandChars.Add((char)0x7F);

            foreach (var commandChar in commandChars)
            {
                if (inputString.Contains(commandChar))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
