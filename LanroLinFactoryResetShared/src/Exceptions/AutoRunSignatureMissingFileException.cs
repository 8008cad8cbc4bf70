/*
 * Plain message-only Exception subclass; it offers no constructor for an inner exception.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class AutoRunSignatureMissingFileException : Exception
    {
        public AutoRunSignatureMissingFileException(string message) : base(message)
        {
        }
    }
}
