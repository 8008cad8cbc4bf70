using VisuNetServiceContracts;
using VisuNetCC4.Shared.Localization;
using VisuNetCC4.Shared.Properties;

namespace VisuNetCC4.Shared.Converters
{
    public class ProfileStateEnumConverter : EnumLocalizerTypeConverterBase<ProfileStateEnum>
    {
        #region Override of EnumLocalizerTypeConverterBase
        /// <summary>
        /// Profile state enum values are looked up in the shared Enums resource table.
        /// </summary>
        protected override System.Resources.ResourceManager ResourceManager => Enums.ResourceManager;
        #endregion
    }
}
