/*
 * Exception for problems with an auto-run script path, optionally wrapping the underlying error as
 * the inner exception.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class AutoRunScriptPathException : Exception
    {
        public AutoRunScriptPathException(String message)
          : base(message)
        {
        }

        public AutoRunScriptPathException(String message, Exception exception)
          : base(message, exception)
        {
        }
    }
}
