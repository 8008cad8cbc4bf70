/*
 * Declares a two-way converter for ProfileInformation: upgrades run from ConvertsFromVersion to
 * ConvertsToVersion, downgrades run the other way.
 */
using System;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning
{
    internal interface IProfileConverter
    {
        Version ConvertsFromVersion { get; }

        Version ConvertsToVersion { get; }


        ProfileInformation UpgradeProfile(ProfileInformation profileInformation);


        ProfileInformation DowngradeProfile(ProfileInformation profileInformation);
    }
}
