/*
 * Exception for firmware update failures that carries only a message, with no inner exception.
 */
using System;

namespace VisuNetCC4.Infrastructure.Exceptions
{
    public class FirmwareUpdateException : Exception
    {
        public FirmwareUpdateException(string message) : base(message)
        {
        }
    }
}
