/*
 * Message-only subclass of InputValidationServiceException, caught by handlers for that base type.
 */
namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class InputValidationServiceMaxLengthException : InputValidationServiceException
    {
        public InputValidationServiceMaxLengthException(string message) : base(message)
        {
        }
    }
}
