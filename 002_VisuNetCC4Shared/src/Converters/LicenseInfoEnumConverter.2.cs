using VisuNetCC4.Shared.Localization;
using VisuNetCC4.Shared.Properties;
using VisuNetServiceContracts;

namespace VisuNetCC4.Shared.Converters
{
    public class LicenseInfoEnumConverter : EnumLocalizerTypeConverterBase<LicenseInfoEnum>
    {
        #region Override of EnumLocalizerTypeConverterBase

        /// <summary>
        /// License info enum values are looked up in the shared Enums resource table.
        /// </summary>
        protected override System.Resources.ResourceManager ResourceManager => Enums.ResourceManager;

        #endregion
    }
}
