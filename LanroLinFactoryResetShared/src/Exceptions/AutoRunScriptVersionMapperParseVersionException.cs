/*
 * Message-only subclass of AutoRunScriptVersionMapperException, caught by any handler written for
 * that base type.
 */
namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class AutoRunScriptVersionMapperParseVersionException : AutoRunScriptVersionMapperException
    {
        public AutoRunScriptVersionMapperParseVersionException(string message) : base(message)
        {
        }
    }
}
