/*
 * Thrown by both StatusReportConverter methods for a null, empty or whitespace-only string.
 */
namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class StatusReportConverterMessageTooShortException : StatusReportConverterException
    {
        public StatusReportConverterMessageTooShortException(string message) : base(message)
        {
        }
    }
}
