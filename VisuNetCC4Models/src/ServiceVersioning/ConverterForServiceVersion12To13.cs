/*
 * Converts saved device data between service versions 1.2 and 1.3. The data needs no structural
 * change in either direction, so Upgrade and Downgrade are empty. The only work is taking the
 * connected device's network adapter settings and reporting the added setting.
 */
using System.Collections.Generic;

namespace VisuNetCC4.Models.ServiceVersioning
{
    public class ConverterForServiceVersion12To13 : ConverterForServiceVersionBase
    {
        public override System.Version ConvertsFromVersion
        {
            get { return new System.Version("1.2"); }
        }

        public override System.Version ConvertsToVersion
        {
            get { return new System.Version("1.3"); }
        }

        protected override void Upgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
        }

        protected override void Downgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
        }

        public override void UpgradeWithDefaults(ref XmlRMDeviceOfflineData savedOldRMInfo, XmlRMDeviceOfflineData currentRMInfo)
        {
            base.UpgradeWithDefaults(ref savedOldRMInfo, currentRMInfo);

            // Expects currentRMInfo and its ShellInformationData to be non-null. The saved data
            // takes the connected device's NetworkAdapterInfo reference after the base step.
            savedOldRMInfo.ShellInformationData.NetworkAdapterInfo = currentRMInfo.ShellInformationData.NetworkAdapterInfo;
        }

        public override void GetUpgradeChangeLog(ref List<string> changeLog)
        {
            changeLog.Add("Added: Network Adapter Settings");
        }

        public override void GetDowngradeChangeLog(ref List<string> changeLog)
        {
            changeLog.Add("Removed: Network Adapter Settings");
        }
    }
}
