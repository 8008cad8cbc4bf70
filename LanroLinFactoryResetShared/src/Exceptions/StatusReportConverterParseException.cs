namespace LanroLin.FactoryReset.Shared.Exceptions
{
    /// <summary>
    /// Thrown when the percent, current-step or total-steps field is not an integer.
    /// </summary>
    public class StatusReportConverterParseException : StatusReportConverterException
    {
        public StatusReportConverterParseException(string message) : base(message)
        {
        }
    }
}
