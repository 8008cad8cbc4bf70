/*
 * Base for the four exceptions that both StatusReportConverter methods throw, so one catch covers
 * them all.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class StatusReportConverterException : Exception
    {
        public StatusReportConverterException(string message) : base(message)
        {
        }
    }
}
