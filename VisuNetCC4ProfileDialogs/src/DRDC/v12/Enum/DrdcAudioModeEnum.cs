/*
 * Three audio mode choices for the version 12 DRDC profile, localized through
 * DrdcAudioModeEnumConverter.
 */
using VisuNetCC4.Shared.Localization.EnumLocalizerConfig;

namespace VisuNetCC4.ProfileDialogs.DRDC.v12.Enum
{
    [EnumLocalizerConfig(typeof(DrdcAudioModeEnumConverter))]
    public enum DrdcAudioModeEnum
    {
        Local,
        RemoteForServer,
        DoNotPlay
    }
}
