/*
 * Its only constructor requires both a message and the inner exception, so the original cause is
 * kept.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class StatusReportClientReceiveMessageException : Exception
    {
        public StatusReportClientReceiveMessageException(string message, Exception ex) : base(message, ex)
        {
        }
    }
}
