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

        if (XElement.Element("BlockClose") == null)
            AddXElement("BlockClose", false);

        if (XElement.Element("DoubleClickDetect") == null)
            AddXElement("DoubleClickDetect", false);

        return profileInformation;
    }

    public override ProfileInformation Downgrade(ProfileInformation profileInformation)
    {
        RemoveXElement("BlockClose");
        RemoveXElement("DoubleClickDetect");

        if (XElement.Element("ConnectionBarPinned") == null)
            AddXElement("ConnectionBarPinned", false);

        return profileInformation;
    }
}
