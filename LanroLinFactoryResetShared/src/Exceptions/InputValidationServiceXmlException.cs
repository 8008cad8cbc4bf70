/*
 * Message-only subclass of InputValidationServiceException, caught by handlers for that base type.
 */
namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class InputValidationServiceXmlException : InputValidationServiceException
    {
        public InputValidationServiceXmlException(string message) : base(message)
        {
        }
    }
}
