/*
 * Exception for auto-run script service signature errors; it carries only a message and no inner
 * exception.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class AutoRunScriptServiceSignatureException : Exception
    {
        public AutoRunScriptServiceSignatureException(String message)
            : base(message)
        {
        }
    }
}
