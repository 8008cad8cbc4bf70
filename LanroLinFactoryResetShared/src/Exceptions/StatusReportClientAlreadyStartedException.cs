/*
 * Plain message-only Exception subclass, independent of the other status-report client exceptions.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class StatusReportClientAlreadyStartedException : Exception
    {
        public StatusReportClientAlreadyStartedException(string message) : base(message)
        {
        }
    }
}
