using System.Resources;
using VisuNetCC4.Resources.LanroLin5;

namespace VisuNetCC4.ProfileDialogs.RDP.v10
{
    using VisuNetCC4.Shared.Localization;

    /// <summary>
    /// Shows RdpNetworkConnectionTypeEnum values using the RDPClient.Enums resources.
    /// </summary>
    internal class RdpNetworkConnectionTypeEnumConverter : EnumLocalizerTypeConverterBase<RdpNetworkConnectionTypeEnum>
    {
        protected override ResourceManager ResourceManager => RDPClient.Enums.ResourceManager;
    }
}
