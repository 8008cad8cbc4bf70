/*
 * Connection types numbered 1 to 7 with no zero member, so the default value 0 matches no preset
 * case in the view model.
 */
using VisuNetCC4.Shared.Localization.EnumLocalizerConfig;

namespace VisuNetCC4.ProfileDialogs.DRDC.v12.Enum
{
    [EnumLocalizerConfig(typeof(DrdcNetworkConnectionTypeEnumConverter))]
    public enum DrdcNetworkConnectionTypeEnum
    {
        Modem = 1,
        LowSpeedBroadband = 2,
        Satellite = 3,
        HighSpeedBroadband = 4,
        WAN = 5,
        LAN = 6,
        AutoDetect = 7,
    }
}
