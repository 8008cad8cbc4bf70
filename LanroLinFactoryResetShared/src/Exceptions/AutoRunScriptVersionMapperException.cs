/*
 * Base for the version-mapper exceptions; catching it also catches its NotCompatible and
 * ParseVersion subclasses.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class AutoRunScriptVersionMapperException : Exception
    {
        public AutoRunScriptVersionMapperException(string message) : base(message)
        {
        }
    }
}
