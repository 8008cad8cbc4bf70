/*
 * Thrown by both StatusReportConverter methods when a string exceeds 10240 characters.
 */
namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class StatusReportConverterMessageTooLongException : StatusReportConverterException
    {
        public StatusReportConverterMessageTooLongException(string message) : base(message)
        {

        }
    }
}
