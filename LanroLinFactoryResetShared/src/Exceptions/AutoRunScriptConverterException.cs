/*
 * Defines the exceptions for converting auto-run scripts: a common base type deriving from
 * Exception, plus two subtypes for an invalid version and for null input, so callers can catch
 * either one specifically or both together.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class AutoRunScriptConverterException : Exception
    {
        public AutoRunScriptConverterException(String message)
            : base(message)
        {
        }
    }

    public class AutoRunScriptConverterInvalidVersionException : AutoRunScriptConverterException
    {
        public AutoRunScriptConverterInvalidVersionException(String message)
            : base(message)
        {
        }
    }
    
    public class AutoRunScriptConverterNullException : AutoRunScriptConverterException
    {
        public AutoRunScriptConverterNullException(String message)
            : base(message)
        {
        }
    }
}
