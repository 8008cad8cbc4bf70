/*
 * Plain message-only Exception subclass with no inner-exception constructor.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class StatusReportClientParseIPException : Exception
    {
        public StatusReportClientParseIPException(string message) : base(message)
        {
        }
    }
}
