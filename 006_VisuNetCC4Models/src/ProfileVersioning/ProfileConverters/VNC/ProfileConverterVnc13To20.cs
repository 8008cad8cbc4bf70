using System;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.VNC;

/// <summary>
/// Steps VNC profiles between 1.3 and 2.0. No VNC editor is newer than the 1.3 one, so no setting
/// differs and only the version moves.
/// </summary>
internal class ProfileConverterVnc13To20 : ProfileConverterBase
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
