/*
 * Localizes RdpNetworkConnectionTypeEnum by handing the shared localizing converter base the
 * RDPClient.Enums resources to read display text from.
 */
using System.Resources;
using VisuNetCC4.ProfileDialogs.RDP.v12.Enum;
using RDPClient = VisuNetCC4.Resources.LanroLin5.RDPClient;

namespace VisuNetCC4.ProfileDialogs.RDP.v10
{
    using VisuNetCC4.Shared.Localization;

    /// <summary>
    /// Shows RdpNetworkConnectionTypeEnum values using the RDPClient.Enums resources.
    /// </summary>
    internal class RdpNetworkConnectionTypeEnumConverter : EnumLocalizerTypeConverterBase<RdpNetworkConnectionTypeEnum>
    {
        /// <summary>
        /// These are the same resources the v12 converter of this enum uses, so both versions show
        /// the same text for each member.
        /// </summary>
        protected override ResourceManager ResourceManager => RDPClient.Enums.ResourceManager;
    }
}
