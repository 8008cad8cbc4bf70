/*
 * Message-only subclass of ImageCompatibilityServiceException, caught by handlers for that base
 * type.
 */
namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class ImageCompatibilityServiceMissingSerialNumberException : ImageCompatibilityServiceException
    {
        public ImageCompatibilityServiceMissingSerialNumberException(string message) : base(message)
        {
        }
    }
}
