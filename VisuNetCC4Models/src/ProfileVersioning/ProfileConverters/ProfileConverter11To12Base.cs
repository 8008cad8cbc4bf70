/*
 * A subclass passes the element names it drops and the settings it adds, with their values.
 * Upgrade first removes the dropped names and then adds each setting; Downgrade works in the
 * reverse order. The base helpers take no profile, so they act on state the base holds, and the
 * same argument instance comes back.
 */
using System;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters;

/// <summary>
/// Steps profiles between 1.1 and 1.2, which drops some elements and adds some settings. A
/// downgrade removes the added settings and writes the dropped elements back as false.
/// </summary>
internal abstract class ProfileConverter11To12Base : ProfileConverterBase
{
    readonly string[] removedElements;
    readonly (string Name, string Value)[] addedSettings;

    /// <summary>
    /// For example, with removed {"A"} and added ("B", "x"), an upgrade removes A and adds B as x,
    /// and a downgrade removes B and adds A as false.
    /// </summary>
    protected ProfileConverter11To12Base(string[] removedElements, params (string Name, string Value)[] addedSettings)
    {
        this.removedElements = removedElements;
        this.addedSettings = addedSettings;
    }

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
        foreach (var name in removedElements)
        {
            RemoveXElement(name);
        }

        foreach (var (name, value) in addedSettings)
        {
            AddMissingXElement(name, value);
        }

        return profileInformation;
    }

    public override ProfileInformation Downgrade(ProfileInformation profileInformation)
    {
        foreach (var (name, _) in addedSettings)
        {
            RemoveXElement(name);
        }

        foreach (var name in removedElements)
        {
            AddMissingXElement(name, false);
        }

        return profileInformation;
    }
}
