/*
 * Converts saved device data between service versions 2.1 and 2.2. Upgrading changes nothing.
 * Downgrading clears the Previs PIN hash and turns off the start-up flag, and the downgrade change
 * log appends its line after whatever the base method adds.
 */
using System;
using System.Collections.Generic;
using VisuNetServiceContracts.DataTypes;

namespace VisuNetCC4.Models.ServiceVersioning
{
    public class ConverterForServiceVersion21To22 : ConverterForServiceVersionBase
    {
        public override Version ConvertsFromVersion
        {
            get { return new Version("2.1"); }
        }

        public override Version ConvertsToVersion
        {
            get { return new Version("2.2"); }
        }

        protected override void Downgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
            rmInfo.ShellInformationData.GlobalSettings.PrevisPinHash = null;
            rmInfo.ShellInformationData.GlobalSettings.PrevisEnableAtStart = false;
        }

        protected override void Upgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
        }

        public override void GetDowngradeChangeLog(ref List<string> changeLog)
        {
            base.GetDowngradeChangeLog(ref changeLog);
            changeLog.Add("Removed: Previs PIN settings");
        }
    }
}
