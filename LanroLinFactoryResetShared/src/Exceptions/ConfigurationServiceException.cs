/*
 * Base for the InvalidConfig, Load and Null configuration exceptions, so one catch covers all
 * three.
 */
using System;

namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class ConfigurationServiceException : Exception
    {
        public ConfigurationServiceException(string message) : base(message)
        {
        }
    }
}
