/*
 * Points the generic enum converter base for ProfileStateEnum at the shared Enums resource table,
 * which the base uses for this enum.
 */
using System.Resources;
using VisuNetCC4.Shared.Localization;
using VisuNetCC4.Shared.Properties;
using VisuNetServiceContracts;

namespace VisuNetCC4.Shared.Converters
{
    /// <summary>
    /// Translation for Enums
    /// </summary>
    public class ProfileStateEnumConverter : EnumLocalizerTypeConverterBase<ProfileStateEnum>
    {
        protected override ResourceManager ResourceManager
        {
            get { return Enums.ResourceManager; }
        }
    }
}
