using VisuNetCC4.Shared.Localization;
using VisuNetCC4.Shared.Properties;
using VisuNetServiceContracts.DataTypes;

namespace VisuNetCC4.Shared.Converters
{
    public class CleanupStatusOnlineDataEnumConverter : EnumLocalizerTypeConverterBase<CleanupStatusOnlineDataEnum>
    {
        #region Override of EnumLocalizerTypeConverterBase
        /// <summary>
        /// Display text for the enum values comes from the shared Enums resource table.
        /// </summary>
        protected override System.Resources.ResourceManager ResourceManager => Enums.ResourceManager;
        #endregion
    }
}
