using System;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.Chrome;

/// <summary>
/// Steps Chrome profiles between 1.1 and 1.2. Neither the 1.0 nor the 1.2 Chrome editor is in this
/// code, so no setting is known to differ and only the version moves.
/// </summary>
internal class ProfileConverterChrome11To12 : ProfileConverterBase
{
    public override Version ConvertsFromVersion
    {
        get { return new Version(1, 1); }
    }

    public override Version ConvertsToVersion
    {
        get { return new Version(1, 2); }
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
