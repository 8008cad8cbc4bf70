using System;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters;

/// <summary>
/// Steps profiles between 1.3 and 2.0, where no setting differs: only the version moves.
/// </summary>
internal abstract class ProfileConverter13To20Base : ProfileConverterBase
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
