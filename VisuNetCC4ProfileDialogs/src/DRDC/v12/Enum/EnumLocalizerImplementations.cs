/*
 * Supplies one localizing type converter for each version 12 DRDC enum. Each names the resource
 * manager and, where overridden, the key prefix that EnumLocalizerTypeConverterBase works with.
 * ApplyWindowsKeyCombinations and ColorDepth read from the RDPClient enum resources. Audio mode,
 * authentication level and network connection type read from the DRDC enum resources.
 */
using VisuNetCC4.Shared.Localization;
using DrdcEnums = VisuNetCC4.Resources.LanroLin5.DRDC.Enums;
using RdpClientEnums = VisuNetCC4.Resources.LanroLin5.RDPClient.Enums;

namespace VisuNetCC4.ProfileDialogs.DRDC.v12.Enum
{
    class DrdcApplyWindowsKeyCombinationsEnumConverter : EnumLocalizerTypeConverterBase<DrdcApplyWindowsKeyCombinationsEnum>
    {
        /// <summary>
        /// This converter draws on the RDPClient resources rather than the DRDC ones, although the
        /// enum belongs to the DRDC profile.
        /// </summary>
        protected override System.Resources.ResourceManager ResourceManager => RdpClientEnums.ResourceManager;
        protected override string Prefix { get; } = "ApplyWindowsKeyCombinationsEnum";
    }

    class DrdcAudioModeEnumConverter : EnumLocalizerTypeConverterBase<DrdcAudioModeEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => DrdcEnums.ResourceManager;
        protected override string Prefix { get; } = "AudioModeEnum";
    }

    class DrdcAuthenticationLevelEnumConverter : EnumLocalizerTypeConverterBase<DrdcAuthenticationLevelEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => DrdcEnums.ResourceManager;
        protected override string Prefix { get; } = "AuthenticationLevelEnum";
    }

    class DrdcColorDepthEnumConverter : EnumLocalizerTypeConverterBase<DrdcColorDepthEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager => RdpClientEnums.ResourceManager;
        /// <summary>
        /// The prefix carries the Rdp name rather than the Drdc type name, in line with the
        /// RDPClient resource set used above.
        /// </summary>
        protected override string Prefix { get; } = "RdpColorDepthEnum";
    }

    class DrdcNetworkConnectionTypeEnumConverter : EnumLocalizerTypeConverterBase<DrdcNetworkConnectionTypeEnum>
    {
        /// <summary>
        /// There is no Prefix override here, so whatever the base class does for Prefix applies to
        /// this enum.
        /// </summary>
        protected override System.Resources.ResourceManager ResourceManager => DrdcEnums.ResourceManager;

    }
}
