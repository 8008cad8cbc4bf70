/*
 * Message-only subclass of ConfigurationServiceException, caught by handlers for that base type.
 */
namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class ConfigurationServiceNullException : ConfigurationServiceException
    {
        public ConfigurationServiceNullException(string message) : base(message)
        {
        }
    }
}
