/*
 * Converts saved device data between service versions 2.3 and 2.4, which adds four operator
 * display options to GlobalSettings. The options hide the IP address in the about tile, hide
 * system tools, hide the wedge app, and choose TabTip as the on-screen keyboard. Upgrade leaves
 * the data as is, UpgradeWithDefaults takes the four values from the connected device, and
 * Downgrade sets them to null. Both change-log methods list the same four options in the same
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using VisuNetServiceContracts;
using VisuNetServiceContracts.DataTypes;
using System;

namespace VisuNetCC4.Models.ServiceVersioning
{
    public class ConverterForServiceVersion23To24 : ConverterForServiceVersionBase
    {
        public override Version ConvertsFromVersion
        {
            get { return new Version("2.3"); }
        }

        public override Version ConvertsToVersion
        {
            get { return new Version("2.4"); }
        }

        protected override void Downgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
            // These members accept null, and null is what 2.3 data holds for them, meaning the
            // option is unset rather than on or off.
            rmInfo.ShellInformationData.GlobalSettings.HideIpAddressFromAboutTile = null;
            rmInfo.ShellInformationData.GlobalSettings.HideSystemToolsFromOperator = null;
            rmInfo.ShellInformationData.GlobalSettings.HideWedgeAppFromOperator = null;
            rmInfo.ShellInformationData.GlobalSettings.UseTabTipAsOsk = null;
        }

        protected override void Upgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
        }

        public override void UpgradeWithDefaults(ref XmlRMDeviceOfflineData savedOldRMInfo, XmlRMDeviceOfflineData currentRMInfo)
        {
            base.UpgradeWithDefaults(ref savedOldRMInfo, currentRMInfo);
            // Each value comes from the connected device, overwriting whatever the saved data had,
            // including null.
            savedOldRMInfo.ShellInformationData.GlobalSettings.HideIpAddressFromAboutTile = currentRMInfo.ShellInformationData.GlobalSettings.HideIpAddressFromAboutTile;
            savedOldRMInfo.ShellInformationData.GlobalSettings.HideSystemToolsFromOperator = currentRMInfo.ShellInformationData.GlobalSettings.HideSystemToolsFromOperator;
            savedOldRMInfo.ShellInformationData.GlobalSettings.HideWedgeAppFromOperator = currentRMInfo.ShellInformationData.GlobalSettings.HideWedgeAppFromOperator;
            savedOldRMInfo.ShellInformationData.GlobalSettings.UseTabTipAsOsk = currentRMInfo.ShellInformationData.GlobalSettings.UseTabTipAsOsk;
        }

        public override void GetUpgradeChangeLog(ref List<string> changeLog)
        {
            changeLog.Add("Added: Option to Hide IP in About Tile");
            changeLog.Add("Added: Option to Hide System Tools from Operator");
            changeLog.Add("Added: Option to Hide Wedge App from Operator");
            changeLog.Add("Added: Option to select between On-Screen or Touch keyboard");
        }

        public override void GetDowngradeChangeLog(ref List<string> changeLog)
        {
            changeLog.Add("Removed: Option to Hide IP in About Tile");
            changeLog.Add("Removed: Option to Hide System Tools from Operator");
            changeLog.Add("Removed: Option to Hide Wedge App from Operator");
            changeLog.Add("Removed: Option to select between On-Screen or Touch keyboard");
        }
    }
}
