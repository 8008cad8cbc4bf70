using System;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.RDP;

/// <summary>
/// Steps RDP profiles between 1.1 and 1.2. 1.2 adds BlockClose and DoubleClickDetect and drops
/// ConnectionBarPinned.
/// </summary>
internal class ProfileConverterRdp11To12 : ProfileConverterBase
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
        RemoveXElement("ConnectionBarPinned");

        AddMissingXElement("BlockClose", false);

        AddMissingXElement("DoubleClickDetect", false);

        return profileInformation;
    }

    public override ProfileInformation Downgrade(ProfileInformation profileInformation)
    {
        RemoveXElement("BlockClose");
        RemoveXElement("DoubleClickDetect");

        AddMissingXElement("ConnectionBarPinned", false);

        return profileInformation;
    }
}
