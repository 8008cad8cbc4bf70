/*
 * Message-only subclass of InputValidationServiceException, caught by handlers for that base type.
 */
namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class InputValidationServiceNullException : InputValidationServiceException
    {
        public InputValidationServiceNullException(string message) : base(message)
        {
        }
    }
}
