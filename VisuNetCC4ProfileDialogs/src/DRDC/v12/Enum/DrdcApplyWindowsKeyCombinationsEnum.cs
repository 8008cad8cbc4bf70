/*
 * Three choices for the version 12 DRDC ApplyWindowsKeyCombinations setting, with display text
 * from DrdcApplyWindowsKeyCombinationsEnumConverter.
 */
using VisuNetCC4.Shared.Localization.EnumLocalizerConfig;

namespace VisuNetCC4.ProfileDialogs.DRDC.v12.Enum
{
    [EnumLocalizerConfig(typeof(DrdcApplyWindowsKeyCombinationsEnumConverter))]
    public enum DrdcApplyWindowsKeyCombinationsEnum
    {
        OnLocalComputer,
        OnRemoteComputer,
        OnlyOnFullScreenComputers
    }
}
