using System.ComponentModel;

namespace VisuNetCC4.ProfileDialogs.RDP.v12.Enum
{
    // The RDP editors of every version use these enums. The settings XML stores the member names,
    // and the DRDC converters read the same resource keys, so the names match the Drdc* enums.

    /// <summary>
    /// The network connection type; each one but AutoDetect sets a preset of the visual flags.
    /// </summary>
    [TypeConverter(typeof(RdpNetworkConnectionTypeEnumConverter))]
    public enum RdpNetworkConnectionTypeEnum
    {
        Modem = 1,
        LowSpeedBroadband = 2,
        Satellite = 3,
        HighSpeedBroadband = 4,
        WAN = 5,
        LAN = 6,
        AutoDetect = 7
    }

    /// <summary>
    /// Each value equals its bit count.
    /// </summary>
    [TypeConverter(typeof(RdpColorDepthEnumConverter))]
    public enum RdpColorDepthEnum
    {
        ColorDepth32 = 32,
        ColorDepth24 = 24,
        ColorDepth16 = 16,
        ColorDepth15 = 15
    }

    [TypeConverter(typeof(AuthenticationLevelEnumConverter))]
    public enum AuthenticationLevelEnum
    {
        NoConnect,
        ConnectAndNotifyOnFailure,
        ConnectAndDoNotNotifyOnFailure
    }

    [TypeConverter(typeof(ApplyWindowsKeyCombinationsEnumConverter))]
    public enum ApplyWindowsKeyCombinationsEnum
    {
        OnLocalComputer,
        OnRemoteComputer,
        OnlyOnFullScreenComputers
    }
}
