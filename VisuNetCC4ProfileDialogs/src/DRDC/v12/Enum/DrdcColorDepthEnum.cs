/*
 * Color depth choices whose underlying integers equal the number in each name, so ColorDepth16 is
 * 16. Localized through DrdcColorDepthEnumConverter.
 */
using VisuNetCC4.Shared.Localization.EnumLocalizerConfig;

namespace VisuNetCC4.ProfileDialogs.DRDC.v12.Enum
{
    [EnumLocalizerConfig(typeof(DrdcColorDepthEnumConverter))]
    public enum DrdcColorDepthEnum
    {
        ColorDepth32 = 32,
        ColorDepth24 = 24,
        ColorDepth16 = 16,
        ColorDepth15 = 15
    }
}
