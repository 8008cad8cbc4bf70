/*
 * Subclass of ImageCompatibilityServiceException whose only constructor requires the inner
 * exception as well as a message.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class ImageCompatibilityServiceImageTypeCastException : ImageCompatibilityServiceException
    {
        public ImageCompatibilityServiceImageTypeCastException(string message, Exception ex) : base(message, ex)
        {
        }
    }
}
