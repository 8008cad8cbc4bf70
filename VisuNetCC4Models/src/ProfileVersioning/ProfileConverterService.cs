/*
 * Moves a profile's settings between assembly versions by running a chain of converters chosen for
 * the profile's item type. ConvertMultipleProfiles works out each profile's target version from
 * the device's available profile types, falling back to a given version, and passes each profile
 * to ConvertProfile. ConvertProfile deep-copies the profile, picks an upgrade or downgrade chain
 * from the per-type lists built in the constructor, applies the converters in version order, and
 * stamps the target version on the copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models.ProfileVersioning.ProfileConverters.CloneDisplay;
using VisuNetCC4.Models.ProfileVersioning.ProfileConverters.Internet_Explorer;
using VisuNetCC4.Models.ProfileVersioning.ProfileConverters.RDP;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning;

public class ProfileConverterService
{
    /// <summary>
    /// Keyed by the runtime type that ProfileItem.Create returns for a profile. A type missing here
    /// gets an empty converter chain and an error log entry, so its profile only receives the new
    /// version stamp.
    /// </summary>
    readonly Dictionary<Type, List<IProfileConverter>> profileConverters;

    readonly List<IProfileConverter> profileConvertersChrome = new()
    {
        new VisuNetCC4.Models.ProfileVersioning.ProfileConverters.Chrome.ProfileConverterChrome11To12(),
        new VisuNetCC4.Models.ProfileVersioning.ProfileConverters.Chrome.ProfileConverterChrome13To20()
    };

    readonly List<IProfileConverter> profileConvertersCloneDisplay = new()
    {
        new ProfileConverterCloneDisplay11To12(),
        new ProfileConverterCloneDisplay12To13(),
        new ProfileConverterCloneDisplay13To20(),
        new ProfileConverterCloneDisplay20To51()
    };

    readonly List<IProfileConverter> profileConvertersDRDC = new()
    {
        new VisuNetCC4.Models.ProfileVersioning.ProfileConverters.DRDC.ProfileConverterDrdc11To12(),
        new VisuNetCC4.Models.ProfileVersioning.ProfileConverters.DRDC.ProfileConverterDrdc13To20()
    };

    readonly List<IProfileConverter> profileConvertersInternetExplorer = new()
    {
        new ProfileConverterInternetExplorer11To12(),
        new ProfileConverterInternetExplorer13To20()
    };

    readonly List<IProfileConverter> profileConvertersRaritan = new()
    {
        new VisuNetCC4.Models.ProfileVersioning.ProfileConverters.Raritan.ProfileConverterRaritan11To12(),
        new VisuNetCC4.Models.ProfileVersioning.ProfileConverters.Raritan.ProfileConverterRaritan13To20()
    };

    readonly List<IProfileConverter> profileConvertersRdp = new()
    {
        new ProfileConverterRdp11To12(),
        new ProfileConverterRdp13To20(),
        new ProfileConverterRdp20To51(),
        new ProfileConverterRdp51To52()
    };

    readonly List<IProfileConverter> profileConvertersVnc = new()
    {
        new VisuNetCC4.Models.ProfileVersioning.ProfileConverters.VNC.ProfileConverterVnc11To12(),
        new VisuNetCC4.Models.ProfileVersioning.ProfileConverters.VNC.ProfileConverterVnc12To13(),
        new VisuNetCC4.Models.ProfileVersioning.ProfileConverters.VNC.ProfileConverterVnc13To20()
    };

    #region Constructors

    public ProfileConverterService()
    {
        profileConverters = new Dictionary<Type, List<IProfileConverter>>
        {
            { typeof(ProfileItemChrome), profileConvertersChrome },
            { typeof(ProfileItemCloneDisplay), profileConvertersCloneDisplay },
            { typeof(ProfileItemDrdc), profileConvertersDRDC },
            { typeof(ProfileItemIE), profileConvertersInternetExplorer },
            { typeof(ProfileItemRaritanKvm), profileConvertersRaritan },
            { typeof(ProfileItemRdp), profileConvertersRdp },
            { typeof(ProfileItemVnc), profileConvertersVnc }
        };
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Returns an empty array, not null, when either list is null. Otherwise the output has one
    /// entry per input profile, in the same order. Profiles whose type cannot be matched are
    /// converted to fallbackVersion.
    /// </summary>
    public ProfileInformation[] ConvertMultipleProfiles(ProfileInformation[] profileInformation, List<ProfileTypeInformation> availableProfileTypes2, Version fallbackVersion)
    {
        if (profileInformation == null || availableProfileTypes2 == null)
        {
            return Array.Empty<ProfileInformation>();
        }

        List<ProfileInformation> profileInformationConverted = new();

        foreach (var profile in profileInformation)
        {
            var assemblyVersion = GetSupportedAssemblyVersionFromAvailableProfileTypes2(availableProfileTypes2, profile);
            if (assemblyVersion == null)
            {
                assemblyVersion = fallbackVersion;
            }

            profileInformationConverted.Add(ConvertProfile(profile, assemblyVersion));
        }

        return profileInformationConverted.ToArray();
    }

    /// <summary>
    /// Version.Parse throws if AssemblyVersion is not a valid version. Version equality compares
    /// every component, so "1.2" and "1.2.0" count as different and still go through conversion.
    /// </summary>
    public ProfileInformation ConvertProfile(ProfileInformation profileInformation, Version targetVersion)
    {
        Version sourceVersion = Version.Parse(profileInformation.AssemblyVersion);
        if (sourceVersion == targetVersion)
        {
            // Equal versions return the caller's own instance without copying.
            return profileInformation;
        }

        // Converters overwrite SettingsXml on the object they receive, so they work on a deep copy
        // and the caller's profile stays unchanged.
        var workingCopy = DataContractCopier.GetDeepCopy(profileInformation);

        var profileType = ProfileItem.Create(workingCopy).GetType();
        if (sourceVersion < targetVersion)
        {
            foreach (var converter in GetUpgradeConvertersToUseForVersion(profileType, sourceVersion, targetVersion))
            {
                workingCopy = converter.UpgradeProfile(workingCopy);
            }
        }
        else
        {
            foreach (var converter in GetDowngradeConvertersToUseForVersion(profileType, sourceVersion, targetVersion))
            {
                workingCopy = converter.DowngradeProfile(workingCopy);
            }
        }

        // The target version is stamped even when no converter matched, for example because a type
        // has no converters or the chain has a gap.
        workingCopy.AssemblyVersion = targetVersion.ToString();

        return workingCopy;
    }

    /// <summary>
    /// Returns null when the profile type cannot be matched or the matching entry has no usable
    /// version.
    /// </summary>
    public Version GetSupportedAssemblyVersionFromAvailableProfileTypes2(List<ProfileTypeInformation> availableProfileTypes2, ProfileInformation profileInformation)
    {
        // A four-part name uses parts 1 to 3, a five-part name uses parts 2 to 4, and any other
        // part count gives null.
        var typeNameParts = profileInformation.Type.Split('.');
        int commonAppFolderLength = 0;
        if (typeNameParts.Length == 4)
        {
            commonAppFolderLength = 1;
        }
        else if (typeNameParts.Length == 5)
        {
            commonAppFolderLength = 2;
        }
        else
        {
            return null;
        }

        // For "A.B.C.D" the pattern becomes "LanroLin.+B.C.D". The pattern is not anchored, and
        // its unescaped dots match any character.
        var searchFor = new Regex("LanroLin.+" + typeNameParts[commonAppFolderLength] + "." + typeNameParts[commonAppFolderLength + 1] + "." + typeNameParts[commonAppFolderLength + 2]);
        foreach (var type in availableProfileTypes2)
        {
            // The first matching entry decides the result. A null or unparsable version on that
            // entry returns null instead of trying later entries.
            if (searchFor.Match(type.Type).Success)
            {
                if (type.AssemblyVersion == null)
                {
                    return null;
                }

                if (Version.TryParse(type.AssemblyVersion, out var result))
                {
                    return result;
                }

                return null;
            }
        }

        return null;
    }

    /// <summary>
    /// Picks the converters that lie entirely between targetVersion and sourceVersion, highest
    /// first, so each one receives the output of the converter above it. For example, downgrading
    /// from 5.2 to 1.3 takes a converter with ConvertsFromVersion 1.3 and ConvertsToVersion 2.0,
    /// because 2.0 &lt;= 5.2 and 1.3 &gt;= 1.3.
    /// </summary>
    IList<IProfileConverter> GetDowngradeConvertersToUseForVersion(Type profileType, Version sourceVersion, Version targetVersion)
    {
        if (!profileConverters.ContainsKey(profileType))
        {
            Log.Error(this, "Cannot find the searched type inside profilesConverters");
            return new List<IProfileConverter>();
        }

        var sortedConverters = profileConverters[profileType]
            .OrderByDescending(converter => converter.ConvertsFromVersion)
            .ToList();

        var result = new List<IProfileConverter>();

        foreach (var item in sortedConverters)
        {
            if (item.ConvertsToVersion <= sourceVersion && item.ConvertsFromVersion >= targetVersion)
                result.Add(item);
        }

        return result;
    }

    /// <summary>
    /// Picks the converters that lie entirely between sourceVersion and targetVersion, lowest
    /// first. For example, upgrading from 1.1 to 2.0 takes converters with
    /// ConvertsFromVersion/ConvertsToVersion pairs 1.1/1.2 and 1.3/2.0, but skips one running from
    /// 2.0 to 5.1 because 5.1 &gt; 2.0.
    /// </summary>
    IList<IProfileConverter> GetUpgradeConvertersToUseForVersion(Type profileType, Version sourceVersion, Version targetVersion)
    {
        if (!profileConverters.ContainsKey(profileType))
        {
            Log.Error(this, "Cannot find the searched type inside profilesConverters");
            return new List<IProfileConverter>();
        }

        var sortedConverters = profileConverters[profileType]
            .OrderBy(converter => converter.ConvertsFromVersion)
            .ToList();

        var result = new List<IProfileConverter>();

        foreach (var item in sortedConverters)
        {
            if (item.ConvertsFromVersion >= sourceVersion && item.ConvertsToVersion <= targetVersion)
                result.Add(item);
        }

        return result;
    }

    #endregion Methods
}
