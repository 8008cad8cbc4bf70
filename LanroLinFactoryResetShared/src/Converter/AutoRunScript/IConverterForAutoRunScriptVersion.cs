using System;
using System.Linq;

namespace LanroLin.FactoryReset.Shared.Converter.AutoRunScript
{
    using LanroLin.FactoryReset.Shared.Models.AutoRunScript;

    /// <summary>
    /// One converter covers one adjacent version step. Upgrade must leave the script at
    /// ConvertsToVersion and Downgrade at ConvertsFromVersion, because the chain selection relies
    /// on these bounds.
    /// </summary>
    public interface IConverterForAutoRunScriptVersion
    {
        /// <summary>
        /// Version converter converts from.
        /// </summary>
        Version ConvertsFromVersion { get; }

        /// <summary>
        /// Version converter converts to.
        /// </summary>
        Version ConvertsToVersion { get; }

        /// <summary>
        /// Converts Auto Run Script from a Lower Version to a Higher Version
        /// </summary>
        void Upgrade(ref AutoRunScript autoRunScript);

        /// <summary>
        /// Converts Auto Run Script from a Higher Version to a Lower Version
        /// </summary>
        void Downgrade(ref AutoRunScript autoRunScript);
    }
}
