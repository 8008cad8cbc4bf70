using System;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.Raritan;

/// <summary>
/// Steps Raritan KVM profiles between 1.3 and 2.0. The 1.2 editor serves both versions, so only the
/// version moves.
/// </summary>
internal class ProfileConverterRaritan13To20 : ProfileConverterBase
{
    public override Version ConvertsFromVersion
    {
        get { return new Version(1, 3); }
    }

    public override Version ConvertsToVersion
    {
        get { return new Version(2, 0); }
    }

    public override ProfileInformation Upgrade(ProfileInformation profileInformation)
    {
        return profileInformation;
    }

    public override ProfileInformation Downgrade(ProfileInformation profileInformation)
    {
        return profileInformation;
    }
}
