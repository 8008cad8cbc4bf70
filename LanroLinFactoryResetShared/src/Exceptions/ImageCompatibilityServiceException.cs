/*
 * Base for the ImageTypeCast and MissingSerialNumber exceptions; it can be built with or without
 * an inner exception.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class ImageCompatibilityServiceException : Exception
    {
        public ImageCompatibilityServiceException(string message) : base(message)
        {
        }

        public ImageCompatibilityServiceException(string message, Exception ex) : base(message, ex)
        {
        }
    }
}
