/*
 * Message-only subclass of AutoRunScriptVersionMapperException, so handlers for that base type
 * also receive it.
 */
namespace LanroLin.FactoryReset.Shared.Exceptions
{
    public class AutoRunScriptVersionMapperNotCompatibleException : AutoRunScriptVersionMapperException
    {
        public AutoRunScriptVersionMapperNotCompatibleException(string message) : base(message)
        {
        }
    }
}
