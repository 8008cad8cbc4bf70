/*
 * Exception for auto-run script verification failures; it carries only a message and no inner
 * exception.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class AutoRunScriptVerificationException : Exception
    {
        public AutoRunScriptVerificationException(String message)
            : base(message)
        {
        }
    }
}
