/*
 * Points the RdpColorDepthEnum converter base at the RDPClient Enums resource manager, in the v12
 * Enum namespace.
 */
using System.Resources;
using RDPClient = VisuNetCC4.Resources.LanroLin5.RDPClient;
using VisuNetCC4.Shared.Localization;

namespace VisuNetCC4.ProfileDialogs.RDP.v12.Enum
{
    internal class RdpColorDepthEnumConverter : EnumLocalizerTypeConverterBase<RdpColorDepthEnum>
    {
        protected override ResourceManager ResourceManager => RDPClient.Enums.ResourceManager;
    }
}
