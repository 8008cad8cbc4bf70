using System;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.VNC;

/// <summary>
/// Steps VNC profiles between 1.2 and 1.3, which adds CaptureAltAndWinKey.
/// </summary>
internal class ProfileConverterVnc12To13 : ProfileConverterBase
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
        // The 1.3 editor reads a missing element as true.
        AddMissingXElement("CaptureAltAndWinKey", true);

        return profileInformation;
    }

    public override ProfileInformation Downgrade(ProfileInformation profileInformation)
    {
        RemoveXElement("CaptureAltAndWinKey");

        return profileInformation;
    }
}
