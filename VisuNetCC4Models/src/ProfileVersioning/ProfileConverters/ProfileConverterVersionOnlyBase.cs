/*
 * Base for converters between the two versions given to the constructor. Both directions hand back
 * the very profile they receive without touching an element, so a subclass only chooses the
 * versions.
 */
using System;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters;

/// <summary>
/// Steps profiles between two versions where no setting differs: only the version moves.
/// </summary>
internal abstract class ProfileConverterVersionOnlyBase : ProfileConverterBase
{
    readonly Version convertsFromVersion;
    readonly Version convertsToVersion;

    /// <summary>
    /// The versions are stored as given, with no check that the source version is the lower one.
    /// </summary>
    protected ProfileConverterVersionOnlyBase(Version convertsFromVersion, Version convertsToVersion)
    {
        this.convertsFromVersion = convertsFromVersion;
        this.convertsToVersion = convertsToVersion;
    }

    public override Version ConvertsFromVersion
    {
        get { return convertsFromVersion; }
    }

    public override Version ConvertsToVersion
    {
        get { return convertsToVersion; }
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
