/*
 * Message-only subclass of ConfigurationServiceException, caught by handlers for that base type.
 */
namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class ConfigurationServiceInvalidConfigException : ConfigurationServiceException
    {
        public ConfigurationServiceInvalidConfigException(string message) : base(message)
        {
        }
    }
}
