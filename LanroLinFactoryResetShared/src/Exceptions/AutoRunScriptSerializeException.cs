/*
 * Exception for a failed auto-run script serialization; it always carries the underlying error as
 * the inner exception.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class AutoRunScriptSerializeException : Exception
    {
        public AutoRunScriptSerializeException(String message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
