/*
 * Derives from NullReferenceException, so a catch for NullReferenceException also catches this
 * type.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class HashServiceNullException : NullReferenceException
    {
        public HashServiceNullException(string message) : base(message)
        {
        }
    }
}
