/*
 * Defines the three audio redirection options stored in an RDP profile. A localizing type
 * converter attached to the enum turns each value into display text.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Resources;
using VisuNetCC4.Shared.Localization;
using EnumResources = VisuNetCC4.Resources.LanroLin5.RDPClient.Enums;

namespace VisuNetCC4.ProfileDialogs.RDP.v52.Enum
{
    [TypeConverter(typeof(RdpAudioRedirectionEnumConverter))]
    public enum RdpAudioRedirectionEnum
    {
        LOCAL_DEVICE_ONLY,
        LOAD_REMOTE_DEVICE_ONLY,
        NO_RESOURCE
    }

    class RdpAudioRedirectionEnumConverter : EnumLocalizerTypeConverterBase<RdpAudioRedirectionEnum>
    {
        /// <summary>
        /// The converter draws its localized names from the RDPClient enum resource set.
        /// </summary>
        protected override ResourceManager ResourceManager => EnumResources.ResourceManager;
    }
}
