/*
 * Thrown by StringToStatusReport when splitting on ';' does not give exactly six fields.
 */
namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class StatusReportConverterElementException : StatusReportConverterException
    {
        public StatusReportConverterElementException(string message) : base(message)
        {
        }
    }
}
