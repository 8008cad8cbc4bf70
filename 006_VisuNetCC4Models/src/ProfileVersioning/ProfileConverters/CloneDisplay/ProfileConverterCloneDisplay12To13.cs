using System;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.CloneDisplay;

/// <summary>
/// Steps clone-display profiles between 1.2 and 1.3. The 1.2 editor is not in this code, so no
/// setting is known to differ and only the version moves.
/// </summary>
internal class ProfileConverterCloneDisplay12To13 : ProfileConverterBase
{
    public override Version ConvertsFromVersion
    {
        get { return new Version(1, 2); }
    }

    public override Version ConvertsToVersion
    {
        get { return new Version(1, 3); }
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
