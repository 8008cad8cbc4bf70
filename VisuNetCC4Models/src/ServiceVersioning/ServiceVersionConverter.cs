using System;
using System.Collections.Generic;
using System.Linq;
using VisuNetCC4.Infrastructure;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ServiceVersioning;

/// <summary>
/// Class to convert the RM configuration of different service versions.
/// </summary>
public class ServiceVersionConverter
{
    #region Fields

    readonly List<ConverterForServiceVersionBase> _serviceVersionConverters;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ServiceVersionConverter"/> class.
    /// </summary>
    public ServiceVersionConverter()
    {
        // Order here does not matter; every lookup sorts by version. Each step must be listed for
        // a conversion chain to be continuous.
        _serviceVersionConverters = new List<ConverterForServiceVersionBase>
        {
            new ConverterForServiceVersion10To11(),
            new ConverterForServiceVersion11To12(),
            new ConverterForServiceVersion12To13(),
            new ConverterForServiceVersion13To20(),
            new ConverterForServiceVersion20To21(),
            new ConverterForServiceVersion21To22(),
            new ConverterForServiceVersion22To23(),
            new ConverterForServiceVersion23To24(),
            new ConverterForServiceVersion24To25()
        };
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Downgrades RM configuration to older version and keeps the data from the current connected device
    /// and add defaults for it if it is needed.
    /// </summary>
    /// <param name="savedOldRMInfo">The saved old RM information.</param>
    /// <param name="currentRMInfo">The current RM information.</param>
    /// <param name="newServiceVersion">New service version.</param>
    /// <returns></returns>
    public XmlRMDeviceOfflineData DowngradeLanroLinInformationForConverting(XmlRMDeviceOfflineData savedOldRMInfo, XmlRMDeviceOfflineData currentRMInfo, string newServiceVersion)
    {
        if (savedOldRMInfo == null)
            return null;

        // The saved data is first brought down to its own LastServiceVersion, undoing any project
        // upgrade that raised UpdatedServiceVersion, before it is moved to the new version.
        var downgradedRmInfo = DowngradeLanroLinInformationForUpload(savedOldRMInfo, savedOldRMInfo.LastServiceVersion);

        var returnRmInfo = DataContractCopier.GetDeepCopy(downgradedRmInfo);

        // Picks converters lying between the two versions, newest first, e.g. 2.2 down to 2.0 runs
        // 21To22 and then 20To21.
        foreach (var converter in GetDowngradeConverters(downgradedRmInfo.LastServiceVersion, newServiceVersion))
        {
            converter.DowngradeWithDefaults(ref returnRmInfo, currentRMInfo);
        }

        returnRmInfo.LastServiceVersion = newServiceVersion;
        returnRmInfo.UpdatedServiceVersion = newServiceVersion;
        // currentRMInfo is dereferenced here without a null check, so callers must pass the
        // connected device's data.
        returnRmInfo.ShellInformationData.ShellVersion = currentRMInfo.LastShellVersion;
        returnRmInfo.LastSynchronizationTime = currentRMInfo.LastSynchronizationTime;
        return returnRmInfo;
    }

    /// <summary>
    /// Downgrades the RM shell information for upload.
    /// </summary>
    /// <param name="rmInfo">The RM information.</param>
    /// <param name="expectedServiceVersion">The expected service version.</param>
    /// <returns></returns>
    public XmlRMDeviceOfflineData DowngradeLanroLinInformationForUpload(XmlRMDeviceOfflineData rmInfo, string expectedServiceVersion)
    {
        if (rmInfo == null)
            return null;

        // Every converter whose target is above the expected version runs, newest first; an
        // expected version of 2.5 or higher selects none.
        var converters = GetDowngradeConverters(expectedServiceVersion);
        Log.Debug(this, $"Dowgrading LanroLinInformation with {converters.Count} converters.");
        var returnRmInfo = DataContractCopier.GetDeepCopy(rmInfo);
        foreach (var converter in converters)
        {
            converter.DowngradeLanroLinInformationForUpload(ref returnRmInfo);
        }
        // Both adjustments run after the converter chain, so they apply whatever converters were
        // selected.
        RemoveNetworkAdapterInformation(ref returnRmInfo, expectedServiceVersion);
        EnsureMaxClockSkewIsAtLeastFiveMinutes(ref returnRmInfo);

        return returnRmInfo;
    }

    /// <summary>
    /// Gets the change log.
    /// </summary>
    /// <param name="fromVersion">From version.</param>
    /// <param name="toVersion">To version.</param>
    /// <returns>A list of changes from one service version to the other.</returns>
    public List<string> GetChangeLog(string fromVersion, string toVersion)
    {
        var changeLogItems = new List<string>();
        // Equal versions take the upgrade branch, which selects no converter, so the list comes
        // back empty.
        if (new Version(fromVersion) <= new Version(toVersion))
        {
            foreach (var converter in GetUpgradeConverters(fromVersion, toVersion))
            {
                converter.GetUpgradeChangeLog(ref changeLogItems);
            }
        }
        else
        {
            foreach (var converter in GetDowngradeConverters(fromVersion, toVersion))
            {
                converter.GetDowngradeChangeLog(ref changeLogItems);
            }
        }

        return changeLogItems;
    }

    /// <summary>
    /// Converts the current RM configuration to service version n.n.
    /// Keeps the data from the current connected device and add defaults for it if it is needed.
    /// </summary>
    /// <param name="savedOldRMInfo">The saved old RM information.</param>
    /// <param name="currentRMInfo">The current RM information.</param>
    /// <param name="newServiceVersion">New service version.</param>
    /// <returns></returns>
    public XmlRMDeviceOfflineData UpdateLanroLinInformationForConverting(
        XmlRMDeviceOfflineData savedOldRMInfo,
        XmlRMDeviceOfflineData currentRMInfo,
        string newServiceVersion)
    {
        if (savedOldRMInfo == null)
            return null;

        // The same order as the downgrade path: the saved data is normalised to its stored service
        // version first, then upgraded from there.
        var downgradedRmInfo = DowngradeLanroLinInformationForUpload(savedOldRMInfo, savedOldRMInfo.LastServiceVersion);

        var returnRmInfo = DataContractCopier.GetDeepCopy(downgradedRmInfo);

        foreach (var converter in GetUpgradeConverters(downgradedRmInfo.LastServiceVersion, newServiceVersion))
        {
            converter.UpgradeWithDefaults(ref returnRmInfo, currentRMInfo);
        }

        returnRmInfo.LastServiceVersion = newServiceVersion;
        returnRmInfo.UpdatedServiceVersion = newServiceVersion;
        returnRmInfo.ShellInformationData.ShellVersion = currentRMInfo.LastShellVersion;
        returnRmInfo.LastSynchronizationTime = currentRMInfo.LastSynchronizationTime;
        return returnRmInfo;
    }

    /// <summary>
    /// Updates the RM shell information for project.
    /// </summary>
    /// <param name="rmInfo">The RM information.</param>
    /// <returns></returns>
    public XmlRMDeviceOfflineData UpdateLanroLinInformationForProject(XmlRMDeviceOfflineData rmInfo)
    {
        if (rmInfo == null)
            return null;

        // Starts from UpdatedServiceVersion, not LastServiceVersion, so data already upgraded for
        // the project is not upgraded twice.
        var converters = GetUpgradeConverters(rmInfo.UpdatedServiceVersion);
        Log.Debug(this, $"Updating LanroLinInformation of {rmInfo.ShellInformationData.ComputerName} with {converters.Count()} converters.");
        var returnRmInfo = DataContractCopier.GetDeepCopy(rmInfo);
        foreach (var converter in converters)
        {
            converter.UpdateLanroLinInformationForProject(ref returnRmInfo);
        }

        return returnRmInfo;
    }

    /// <summary>
    /// Checks the require conversion.
    /// </summary>
    /// <param name="device"></param>
    /// <returns></returns>
    public bool CheckRequireConversion(XmlRMDevice device)
    {
        // A device that has never synchronised never requires conversion.
        if (device.OfflineData.LastSynchronizationTime is null)
            return false; // Not connected yet

        // On a failed parse the out value is null, and the null check below returns false after
        // the error is logged.
        bool canParse = Version.TryParse(device.OfflineData.LastServiceVersion, out var lastServiceVersion);
        if (!canParse)
            Log.Error(this, "Could not Parse the last service Version of " + device.Name + ".");

        canParse = Version.TryParse(device.OnlineData.CurrentServiceVersion, out var currentServiceVersion);
        if (!canParse)
            Log.Error(this, "Could not Parse the current service Version of " + device.Name + ".");

        if (lastServiceVersion == null || currentServiceVersion == null)
            return false;

        if (lastServiceVersion == currentServiceVersion)
            return false;

        return true;
    }

    /// <summary>
    /// Checks the is shell4 to shell5.
    /// </summary>
    /// <param name="device">The device.</param>
    public bool CheckIsShell4ToShell5(XmlRMDevice device)
    {
        var shellConverted = false;

        // Same guards as CheckRequireConversion; only a change between major 1 and major 2 counts,
        // e.g. 1.3 to 2.0 yes, 2.1 to 2.5 no.
        if (device.OfflineData.LastSynchronizationTime is null)
            return false; // Not connected yet

        bool canParse = Version.TryParse(device.OfflineData.LastServiceVersion, out var lastServiceVersion);
        if (!canParse)
            Log.Error(this, "Could not Parse the last service Version of " + device.Name + ".");

        canParse = Version.TryParse(device.OnlineData.CurrentServiceVersion, out var currentServiceVersion);
        if (!canParse)
            Log.Error(this, "Could not Parse the current service Version of " + device.Name + ".");

        if (lastServiceVersion == null || currentServiceVersion == null)
            return false;

        // Return false if versions are the same
        if (lastServiceVersion == currentServiceVersion)
            return false;

        // Shell version compare
        if (lastServiceVersion.Major == 1 && currentServiceVersion.Major == 2)
            shellConverted = true;
        if (lastServiceVersion.Major == 2 && currentServiceVersion.Major == 1)
            shellConverted = true;

        // Result 
        if (shellConverted)
            return true;

        return false;
    }

    /// <summary>
    /// VisunetCCSettings must be non-null here or this throws.
    /// </summary>
    void EnsureMaxClockSkewIsAtLeastFiveMinutes(ref XmlRMDeviceOfflineData rmInfo)
    {
        // Clock Skew has at least be five. Otherwise the integration will NOT work.
        if (rmInfo.ShellInformationData.VisunetCCSettings.MaxClockSkewMinutes < VisunetCCDefaults.MAX_CLOCK_SKEW_MIN)
        {
            rmInfo.ShellInformationData.VisunetCCSettings.MaxClockSkewMinutes = VisunetCCDefaults.MAX_CLOCK_SKEW_MIN;
        }
    }

    /// <summary>
    /// TakeWhile over a descending list stops at the first converter whose target is not above the
    /// version, e.g. 2.1 keeps 24To25, 23To24, 22To23 and 21To22.
    /// </summary>
    IList<ConverterForServiceVersionBase> GetDowngradeConverters(string beginningVersion)
    {
        return _serviceVersionConverters
            .OrderByDescending(converter => converter.ConvertsToVersion)
            .TakeWhile(converter => converter.ConvertsToVersion > new Version(beginningVersion))
            .ToList();
    }

    /// <summary>
    /// Keeps converters fully inside the range: target at most the start and source at least the
    /// end. A gap between them only ever drops steps.
    /// </summary>
    IList<ConverterForServiceVersionBase> GetDowngradeConverters(string beginningVersion, string endVersion)
    {
        var sortedConverters = _serviceVersionConverters
            .OrderByDescending(converter => converter.ConvertsToVersion)
            .ToList();

        var result = new List<ConverterForServiceVersionBase>();

        foreach (var item in sortedConverters)
        {
            if (item.ConvertsToVersion <= new Version(beginningVersion) && item.ConvertsFromVersion >= new Version(endVersion))
                result.Add(item);
        }

        return result;
    }

    /// <summary>
    /// Ascending by source; converters with a source below the start are skipped, e.g. 2.3 keeps
    /// 23To24 and 24To25.
    /// </summary>
    IList<ConverterForServiceVersionBase> GetUpgradeConverters(string beginningVersion)
    {
        return _serviceVersionConverters
            .OrderBy(converter => converter.ConvertsFromVersion)
            .SkipWhile(converter => converter.ConvertsFromVersion < new Version(beginningVersion))
            .ToList();
    }

    IList<ConverterForServiceVersionBase> GetUpgradeConverters(string beginningVersion, string endVersion)
    {
        var sortedConverters = _serviceVersionConverters
            .OrderBy(converter => converter.ConvertsFromVersion)
            .ToList();

        var result = new List<ConverterForServiceVersionBase>();

        foreach (var item in sortedConverters)
        {
            if (item.ConvertsFromVersion >= new Version(beginningVersion) && item.ConvertsToVersion <= new Version(endVersion))
                result.Add(item);
        }

        return result;
    }

    void RemoveNetworkAdapterInformation(ref XmlRMDeviceOfflineData rmInfo, string expectedServiceVersion)
    {
        Log.Debug(this, nameof(RemoveNetworkAdapterInformation) + "()");
        // Data headed for a service older than 1.3 gets an empty adapter array rather than null.
        if (new Version(expectedServiceVersion) < new Version("1.3"))
            rmInfo.ShellInformationData.NetworkAdapterInfo = new NetworkAdapterInformation[0];
    }

    #endregion Methods
}
