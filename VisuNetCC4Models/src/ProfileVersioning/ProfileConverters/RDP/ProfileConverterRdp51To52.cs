/*
 * Upgrade adds EnablePluginSupport as false and Downgrade removes it by name, each returning the
 * profile passed in.
 */
using System;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.RDP;

/// <summary>
/// Steps RDP profiles between 5.1 and 5.2, which adds EnablePluginSupport.
/// </summary>
internal class ProfileConverterRdp51To52 : ProfileConverterBase
{
    public override Version ConvertsFromVersion
    {
        get { return new Version(5, 1); }
    }

    public override Version ConvertsToVersion
    {
        get { return new Version(5, 2); }
    }

    public override ProfileInformation Upgrade(ProfileInformation profileInformation)
    {
        // This pairs with the Rdp20To51 converter, whose target 5.1 is this converter's source.
        AddMissingXElement("EnablePluginSupport", false);

        return profileInformation;
    }

    public override ProfileInformation Downgrade(ProfileInformation profileInformation)
    {
        RemoveXElement("EnablePluginSupport");

        return profileInformation;
    }
}
