/*
 * Binds RdpColorDepthEnum to the generic enum converter base in the v10 namespace, handing it the
 * RDPClient Enums resource manager.
 */
using System.Resources;
using VisuNetCC4.ProfileDialogs.RDP.v12.Enum;
using RDPClient = VisuNetCC4.Resources.LanroLin5.RDPClient;

namespace VisuNetCC4.ProfileDialogs.RDP.v10
{
    using VisuNetCC4.Shared.Localization;

    internal class RdpColorDepthEnumConverter : EnumLocalizerTypeConverterBase<RdpColorDepthEnum>
    {
        protected override ResourceManager ResourceManager => RDPClient.Enums.ResourceManager;
    }
}
