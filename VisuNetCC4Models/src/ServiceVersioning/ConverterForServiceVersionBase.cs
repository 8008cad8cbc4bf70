using System;
using System.Collections.Generic;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ServiceVersioning;

/// <summary>
/// Basic class to convert RM element down and up in version
/// </summary>
public abstract class ConverterForServiceVersionBase : IServiceVersionConverter
{
    #region Properties

    /// <summary>
    /// Gets the version of RM which is needed for downgrading
    /// </summary>
    /// <value>
    /// The converts from version.
    /// </value>
    public abstract Version ConvertsFromVersion { get; }

    /// <summary>
    /// Gets the version of RM which is created by downgrade
    /// </summary>
    /// <value>
    /// The converts to version.
    /// </value>
    public abstract Version ConvertsToVersion { get; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Downgrades the RM OfflineData to an older version for upload.
    /// </summary>
    /// <param name="rmInfo">The rm information to downgrade.</param>
    public void DowngradeLanroLinInformationForUpload(ref XmlRMDeviceOfflineData rmInfo)
    {
        // The version is stamped after Downgrade runs, so UpdatedServiceVersion names the older
        // side of this step, e.g. 1.1 for the 1.1-to-1.2 converter.
        Downgrade(ref rmInfo);
        rmInfo.UpdatedServiceVersion = ConvertsFromVersion.ToString();
    }

    /// <summary>
    /// Downgrades the RM configuration to service version n.n.
    /// Keeps the data from the current connected device and
    /// add defaults for it if it is needed.
    /// </summary>
    /// <param name="savedOldRMInfo">The saved old rm information.</param>
    /// <param name="currentRMInfo">The current rm information.</param>
    public virtual void DowngradeWithDefaults(ref XmlRMDeviceOfflineData savedOldRMInfo, XmlRMDeviceOfflineData currentRMInfo)
    {
        // Profile type lists from the connected device replace the saved ones only when present; a
        // null list on the current device keeps the saved list.
        Downgrade(ref savedOldRMInfo);

        if (currentRMInfo?.ShellInformationData?.AvailableProfileTypes2 != null)
            savedOldRMInfo.ShellInformationData.AvailableProfileTypes2 = currentRMInfo.ShellInformationData.AvailableProfileTypes2;

        if (currentRMInfo?.ShellInformationData?.AvailableProfileTypes != null)
            savedOldRMInfo.ShellInformationData.AvailableProfileTypes = currentRMInfo.ShellInformationData.AvailableProfileTypes;
    }

    /// <summary>
    /// Gets the downgrade change log.
    /// </summary>
    /// <param name="changeLog">The change log.</param>
    public virtual void GetDowngradeChangeLog(ref List<string> changeLog)
    {
    }

    /// <summary>
    /// Gets the upgrade change log.
    /// </summary>
    /// <param name="changeLog">The change log.</param>
    public virtual void GetUpgradeChangeLog(ref List<string> changeLog)
    {
    }

    /// <summary>
    /// Updates the RM configuration from service version n.n to the service version of the VisuNet CC
    /// </summary>
    /// <param name="rmInfo">The rm information.</param>
    public void UpdateLanroLinInformationForProject(ref XmlRMDeviceOfflineData rmInfo)
    {
        // Stamps the newer side of this step, so after a full chain UpdatedServiceVersion names
        // the last converter's target.
        Upgrade(ref rmInfo);
        rmInfo.UpdatedServiceVersion = ConvertsToVersion.ToString();
    }

    /// <summary>
    /// Upgrades the RM configuration to service version n.n.
    /// Keeps the data from the current connected device and
    /// add defaults for it if it is needed.
    /// </summary>
    /// <param name="savedOldRMInfo">The saved old rm information.</param>
    /// <param name="currentRMInfo">The current rm information.</param>
    public virtual void UpgradeWithDefaults(ref XmlRMDeviceOfflineData savedOldRMInfo, XmlRMDeviceOfflineData currentRMInfo)
    {
        // Same order as the downgrade: convert first, then overwrite the profile type lists from
        // the connected device, so they are not touched by Upgrade.
        Upgrade(ref savedOldRMInfo);

        if (currentRMInfo?.ShellInformationData?.AvailableProfileTypes2 != null)
            savedOldRMInfo.ShellInformationData.AvailableProfileTypes2 = currentRMInfo.ShellInformationData.AvailableProfileTypes2;

        if (currentRMInfo?.ShellInformationData?.AvailableProfileTypes != null)
            savedOldRMInfo.ShellInformationData.AvailableProfileTypes = currentRMInfo.ShellInformationData.AvailableProfileTypes;
    }

    /// <summary>
    /// Downgrades the specified rm information.
    /// </summary>
    /// <param name="rmInfo">The rm information to downgrade.</param>
    protected abstract void Downgrade(ref XmlRMDeviceOfflineData rmInfo);

    /// <summary>
    /// Upgrades the specified rm information.
    /// </summary>
    /// <param name="rmInfo">The rm information to upgrade.</param>
    protected abstract void Upgrade(ref XmlRMDeviceOfflineData rmInfo);

    #endregion Methods
}
