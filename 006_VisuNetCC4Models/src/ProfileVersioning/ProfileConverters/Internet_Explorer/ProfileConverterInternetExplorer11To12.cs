using System;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.Internet_Explorer;

/// <summary>
/// Steps Internet Explorer profiles between 1.1 and 1.2, which replaces ConnectionBarPinned with
/// BlockClose.
/// </summary>
internal class ProfileConverterInternetExplorer11To12 : ProfileConverterBase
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

        return profileInformation;
    }

    public override ProfileInformation Downgrade(ProfileInformation profileInformation)
    {
        RemoveXElement("BlockClose");

        AddMissingXElement("ConnectionBarPinned", false);

        return profileInformation;
    }
}
