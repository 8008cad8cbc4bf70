/*
 * Its only constructor requires both a message and the inner exception that caused it.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class StatusReportClientConnectionException : Exception
    {
        public StatusReportClientConnectionException(string message, Exception ex) : base(message, ex)
        {
        }
    }
}
