using System;
using System.Collections.Generic;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ServiceVersioning;

/// <summary>
/// This class encapsulates all RM data changed with service version 1.2 compared to 1.1
/// </summary>
class ConverterForServiceVersion11To12 : ConverterForServiceVersionBase
{
    #region Properties

    public override Version ConvertsFromVersion => new(1, 1);

    public override Version ConvertsToVersion => new(1, 2);

    #endregion Properties

    #region Methods

    /// <summary>
    /// VisunetCCSettings is reset in both directions, so settings never carry across the 1.1/1.2
    /// boundary unchanged; null settings are left as they are.
    /// </summary>
    protected override void Downgrade(ref XmlRMDeviceOfflineData rmInfo)
    {
        rmInfo.ShellInformationData.VisunetCCSettings?.Reset();
    }

    public override void GetDowngradeChangeLog(ref List<string> changeLog)
    {
        changeLog.Add(Resources.ChangeLog.RemoveSingleSignon);
    }

    /// <summary>
    /// Runs the base upgrade first, which resets the settings, then replaces them with the
    /// connected device's settings object; the reference is shared, not copied.
    /// </summary>
    public override void UpgradeWithDefaults(ref XmlRMDeviceOfflineData savedOldRMInfo, XmlRMDeviceOfflineData currentRMInfo)
    {
        base.UpgradeWithDefaults(ref savedOldRMInfo, currentRMInfo);
        savedOldRMInfo.ShellInformationData.VisunetCCSettings = currentRMInfo.ShellInformationData.VisunetCCSettings;
    }

    protected override void Upgrade(ref XmlRMDeviceOfflineData rmInfo)
    {
        rmInfo.ShellInformationData.VisunetCCSettings?.Reset();
    }

    #endregion Methods
}
