namespace LanroLin.FactoryReset.Shared.Converter.AutoRunScript
{
    using LanroLin.FactoryReset.Shared.Models.AutoRunScript;

    /// <summary>
    /// Converts an Auto Run Script from one version to another.
    /// </summary>
    public interface IAutoRunScriptConverter
    {
        /// <summary>
        /// Returns an Auto Run Script that has all the details from the start Auto Run Script but adjusted to the target version. 
        /// </summary>
        /// <param name="targetVersionString">A string that represents the Target Version</param>
        /// <param name="autoRunScript">The AutoRunScript that contains the details that is going to be converted</param>
        /// <returns>An Auto Run Script Upgraded or Downgraded to the target Version.</returns>
        AutoRunScript ConvertToVersion(string targetVersionString, AutoRunScript autoRunScript);
    }
}
