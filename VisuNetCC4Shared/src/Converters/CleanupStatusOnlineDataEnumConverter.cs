/*
 * Points the generic enum converter base for CleanupStatusOnlineDataEnum at the shared Enums
 * resource table, which the base uses as its resource source for this enum.
 */
using System.Resources;
using VisuNetCC4.Shared.Localization;
using VisuNetCC4.Shared.Properties;
using VisuNetServiceContracts.DataTypes;

namespace VisuNetCC4.Shared.Converters
{
    /// <summary>
    /// Translation for Enums
    /// </summary>
    public class CleanupStatusOnlineDataEnumConverter : EnumLocalizerTypeConverterBase<CleanupStatusOnlineDataEnum>
    {
        protected override ResourceManager ResourceManager
        {
            get { return Enums.ResourceManager; }
        }
    }
}
