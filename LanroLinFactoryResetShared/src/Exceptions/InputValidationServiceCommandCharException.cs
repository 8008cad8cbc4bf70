/*
 * Message-only subclass of InputValidationServiceException, caught by handlers for that base type.
 */
namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class InputValidationServiceCommandCharException : InputValidationServiceException
    {
        public InputValidationServiceCommandCharException(string message) : base(message)
        {
        }
    }
}
