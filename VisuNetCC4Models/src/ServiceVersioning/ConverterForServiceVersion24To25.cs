/*
 * Converts saved device data between service versions 2.4 and 2.5, covering auto-logout for
 * administrators and engineers and the custom logo and wallpaper theme. Upgrade, Downgrade and
 * UpgradeWithDefaults each rebuild Theme as a new ThemeDataContract with empty logo and wallpaper
 * lists and empty selections, so a saved theme is not carried across this boundary. Downgrade also
 * forces auto-logout on for both roles with five idle minutes. UpgradeWithDefaults takes the
 * auto-logout values from the connected device.
 */
using System;
using System.Collections.Generic;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ServiceVersioning
{
    public class ConverterForServiceVersion24To25 : ConverterForServiceVersionBase
    {
        public override Version ConvertsFromVersion
        {
            get { return new Version("2.4"); }
        }

        public override Version ConvertsToVersion
        {
            get { return new Version("2.5"); }
        }

        protected override void Downgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
            // Downgraded data gets fixed auto-logout values, enabled for both roles after 5 idle
            // minutes each, whatever the 2.5 data held.
            rmInfo.ShellInformationData.SecuritySettings.IsAutoLogoutAdministratorEnabled = true;
            rmInfo.ShellInformationData.SecuritySettings.IsAutoLogoutEngineerEnabled = true;
            rmInfo.ShellInformationData.SecuritySettings.AutoLogoutAdministratorIdleMinutes = 5;
            rmInfo.ShellInformationData.SecuritySettings.AutoLogoutEngineerIdleMinutes = 5;

            // Theme is replaced by a new object, so no value from the previous theme survives.
            rmInfo.ShellInformationData.Theme = new ThemeDataContract();
            rmInfo.ShellInformationData.Theme.AvailableLogos = new List<string>();
            rmInfo.ShellInformationData.Theme.AvailableWallpapers = new List<string>();
            rmInfo.ShellInformationData.Theme.SelectedLogo = string.Empty;
            rmInfo.ShellInformationData.Theme.SelectedWallpaper = string.Empty;
        }

        protected override void Upgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
            // This is the same empty theme as in Downgrade and UpgradeWithDefaults, so a change to
            // these defaults has to be made in all three places.
            rmInfo.ShellInformationData.Theme = new ThemeDataContract();
            rmInfo.ShellInformationData.Theme.AvailableLogos = new List<string>();
            rmInfo.ShellInformationData.Theme.AvailableWallpapers = new List<string>();
            rmInfo.ShellInformationData.Theme.SelectedLogo = string.Empty;
            rmInfo.ShellInformationData.Theme.SelectedWallpaper = string.Empty;
        }

        public override void UpgradeWithDefaults(ref XmlRMDeviceOfflineData savedOldRMInfo, XmlRMDeviceOfflineData currentRMInfo)
        {
            base.UpgradeWithDefaults(ref savedOldRMInfo, currentRMInfo);
            // Auto-logout values come from the connected device, while the theme below is reset
            // rather than copied from it.
            savedOldRMInfo.ShellInformationData.SecuritySettings.IsAutoLogoutAdministratorEnabled = currentRMInfo.ShellInformationData.SecuritySettings.IsAutoLogoutAdministratorEnabled;
            savedOldRMInfo.ShellInformationData.SecuritySettings.IsAutoLogoutEngineerEnabled = currentRMInfo.ShellInformationData.SecuritySettings.IsAutoLogoutEngineerEnabled;
            savedOldRMInfo.ShellInformationData.SecuritySettings.AutoLogoutAdministratorIdleMinutes = currentRMInfo.ShellInformationData.SecuritySettings.AutoLogoutAdministratorIdleMinutes;
            savedOldRMInfo.ShellInformationData.SecuritySettings.AutoLogoutEngineerIdleMinutes = currentRMInfo.ShellInformationData.SecuritySettings.AutoLogoutEngineerIdleMinutes;

            savedOldRMInfo.ShellInformationData.Theme = new ThemeDataContract();
            savedOldRMInfo.ShellInformationData.Theme.AvailableLogos = new List<string>();
            savedOldRMInfo.ShellInformationData.Theme.AvailableWallpapers = new List<string>();
            savedOldRMInfo.ShellInformationData.Theme.SelectedLogo = string.Empty;
            savedOldRMInfo.ShellInformationData.Theme.SelectedWallpaper = string.Empty;
        }

        public override void GetUpgradeChangeLog(ref List<string> changeLog)
        {
            changeLog.Add("Added: Option to Auto Logout the user");
            changeLog.Add("Added: Custom Wallpaper and Logo");
        }

        public override void GetDowngradeChangeLog(ref List<string> changeLog)
        {
            changeLog.Add("Removed: Option to Auto Logout the user");
            changeLog.Add("Removed: Custom Wallpaper and Logo");
        }

    }
}
