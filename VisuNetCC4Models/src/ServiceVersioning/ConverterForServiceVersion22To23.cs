/*
 * Converts saved device data between service versions 2.2 and 2.3, which adds the factory reset
 * salt and password and the image description. Upgrade leaves the data as is, and
 * UpgradeWithDefaults copies the three values from the connected device. Downgrade blanks them.
 */
using System;
using System.Collections.Generic;

namespace VisuNetCC4.Models.ServiceVersioning
{
    public class ConverterForServiceVersion22To23 : ConverterForServiceVersionBase
    {
        public override Version ConvertsFromVersion
        {
            get { return new Version("2.2"); }
        }

        public override Version ConvertsToVersion
        {
            get { return new Version("2.3"); }
        }

        protected override void Downgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
            // Blanked with empty strings rather than null, so the members stay non-null in 2.2
            // data.
            rmInfo.ShellInformationData.SecuritySettings.FactoryResetSalt = string.Empty;
            rmInfo.ShellInformationData.SecuritySettings.FactoryResetPassword = string.Empty;
            rmInfo.ShellInformationData.ImageDescription = string.Empty;
        }

        protected override void Upgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
        }

        public override void UpgradeWithDefaults(ref XmlRMDeviceOfflineData savedOldRMInfo, XmlRMDeviceOfflineData currentRMInfo)
        {
            base.UpgradeWithDefaults(ref savedOldRMInfo, currentRMInfo);
            // Expects SecuritySettings to be non-null on both objects; salt and password are taken
            // together from the same device.
            savedOldRMInfo.ShellInformationData.SecuritySettings.FactoryResetSalt = currentRMInfo.ShellInformationData.SecuritySettings.FactoryResetSalt;
            savedOldRMInfo.ShellInformationData.SecuritySettings.FactoryResetPassword = currentRMInfo.ShellInformationData.SecuritySettings.FactoryResetPassword;
            savedOldRMInfo.ShellInformationData.ImageDescription = currentRMInfo.ShellInformationData.ImageDescription;
        }

        public override void GetUpgradeChangeLog(ref List<string> changeLog)
        {
            changeLog.Add("Added: Factory Reset Password Setting");
            changeLog.Add("Added: Image Description");
        }

        public override void GetDowngradeChangeLog(ref List<string> changeLog)
        {
            changeLog.Add("Removed: Factory Reset Password Setting");
            changeLog.Add("Removed: Image Description");
        }
    }
}
