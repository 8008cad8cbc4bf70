/*
 * Exception for failures while deserializing an auto-run script; the second constructor keeps the
 * underlying error as its inner exception.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class AutoRunScriptDeserializeException : Exception
    {
        public AutoRunScriptDeserializeException(String message)
            : base(message)
        {
        }

        public AutoRunScriptDeserializeException(String message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
