using System;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.Raritan;

/// <summary>
/// Steps Raritan KVM profiles between 1.1 and 1.2. 1.2 adds the user, the port and BlockClose, and
/// drops AddAkc and ConnectionBarPinned.
/// </summary>
internal class ProfileConverterRaritan11To12 : ProfileConverterBase
{
    // The values are what the 1.2 editor writes for a missing element; a blank password stays
    // unencrypted.
    static readonly (string Name, string Value)[] AddedSettings =
    {
        ("UserName", ""),
        ("UserPassword", ""),
        ("UsePortNumber", "false"),
        ("PortName", ""),
        ("PortNumber", "0"),
        ("BlockClose", "false")
    };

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
        RemoveXElement("AddAkc");
        RemoveXElement("ConnectionBarPinned");

        foreach (var (name, value) in AddedSettings)
        {
            AddMissingXElement(name, value);
        }

        return profileInformation;
    }

    public override ProfileInformation Downgrade(ProfileInformation profileInformation)
    {
        foreach (var (name, _) in AddedSettings)
        {
            RemoveXElement(name);
        }

        AddMissingXElement("AddAkc", false);

        AddMissingXElement("ConnectionBarPinned", false);

        return profileInformation;
    }
}
