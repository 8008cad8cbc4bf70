/*
 * Plain message-only Exception subclass with no inner-exception constructor.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class HashServiceMissingFileException : Exception
    {
        public HashServiceMissingFileException(string message) : base(message)
        {
        }
    }
}
