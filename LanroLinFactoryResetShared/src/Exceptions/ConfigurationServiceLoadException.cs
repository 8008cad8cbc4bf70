/*
 * Message-only subclass of ConfigurationServiceException, caught by handlers for that base type.
 */
namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class ConfigurationServiceLoadException : ConfigurationServiceException
    {
        public ConfigurationServiceLoadException(string message) : base(message)
        {
        }
    }
}
