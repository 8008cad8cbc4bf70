/*
 * Its only constructor demands both a message and the inner exception that caused it.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class DriveInfoHelperNotFoundException : Exception
    {
        public DriveInfoHelperNotFoundException(string message, Exception ex) : base(message, ex)
        {
        }
    }
}
