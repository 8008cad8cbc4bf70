/*
 * Base for the CommandChar, MaxLength, Null and Xml input-validation exceptions, so one catch
 * covers all four.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class InputValidationServiceException : Exception
    {
        public InputValidationServiceException(string message) : base(message)
        {
        }
    }
}
