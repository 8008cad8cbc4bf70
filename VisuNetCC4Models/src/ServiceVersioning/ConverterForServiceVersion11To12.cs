/*
 * Converts saved device data between service versions 1.1 and 1.2. Upgrade moves profile types
 * from the key/value list AvailableProfileTypes into ProfileTypeInformation records in
 * AvailableProfileTypes2, fills the list of offered touch screens, starts an empty auto-connect
 * list, and resets the VisunetCC settings with a clock-skew default. Downgrade drops the touch
 * list, moves the profiles back and resets the settings. UpgradeWithDefaults lets a connected
 * device's settings object replace the upgraded one, and the change-log methods describe the added
 * and removed settings.
 */
using System.Collections.Generic;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ServiceVersioning
{
    public class ConverterForServiceVersion11To12 : ConverterForServiceVersionBase
    {
        /// <summary>
        /// Clock skew in minutes written into the settings on upgrade; 1440 minutes is 24 hours.
        /// </summary>
        private const int MAX_CLOCK_SKEW_DEFAULT = 1440;

        public override System.Version ConvertsFromVersion
        {
            get { return new System.Version("1.1"); }
        }

        public override System.Version ConvertsToVersion
        {
            get { return new System.Version("1.2"); }
        }

        protected override void Upgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
            this.Patch_AvailableProfileTypes_to_AvailableProfileTypes2(rmInfo.ShellInformationData);
            // The GXP decision reads LastServiceVersion of the data being upgraded, so the offered
            // touch list depends on the version the data was last saved under.
            this.Patch_AvailableTouchTypes_to_SelectedTouchScreenView(rmInfo.ShellInformationData, IsGxp(rmInfo.LastServiceVersion));
            // Any auto-connect entries already present are replaced by an empty list.
            rmInfo.ShellInformationData.AutoConnectionInformation = new List<AutoConnectInformation>();
            // VisunetCCSettings is reset in both directions, so settings never carry across the
            // 1.1/1.2 boundary unchanged.
            rmInfo.ShellInformationData.VisunetCCSettings?.Reset();
            // The value is written after Reset, so it is what the upgraded settings hold.
            rmInfo.ShellInformationData.VisunetCCSettings.MaxClockSkewMinutes = MAX_CLOCK_SKEW_DEFAULT;
        }

        public override void UpgradeWithDefaults(ref XmlRMDeviceOfflineData savedOldRMInfo, XmlRMDeviceOfflineData currentRMInfo)
        {
            // The base step runs first, so the settings assignment below overrides anything the
            // base step left on savedOldRMInfo.
            base.UpgradeWithDefaults(ref savedOldRMInfo, currentRMInfo);
            // Without current settings, the default from Upgrade stays in place.
            // Otherwise the connected device's settings object replaces them; the reference is
            // shared, not copied.
            if (currentRMInfo?.ShellInformationData?.VisunetCCSettings != null)
            {
                savedOldRMInfo.ShellInformationData.VisunetCCSettings = currentRMInfo.ShellInformationData.VisunetCCSettings;
            }
        }

        protected override void Downgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
            // The touch list exists only in 1.2 data, so it is cleared when present.
            if (rmInfo.ShellInformationData.GlobalSettings?.AvailableTouchTypes != null)
            {
                rmInfo.ShellInformationData.GlobalSettings.AvailableTouchTypes = null;
            }

            this.Patch_AvailableProfileTypes2_to_AvailableProfileTypes(rmInfo.ShellInformationData);
            rmInfo.ShellInformationData.VisunetCCSettings?.Reset();
        }

        public override void GetUpgradeChangeLog(ref List<string> changeLog)
        {
            changeLog.Add("Added: VisuNetCC Settings MaxClockSkewMinutes");
        }

        public override void GetDowngradeChangeLog(ref List<string> changeLog)
        {
            changeLog.Add("Removed: VisuNetCC Settings MaxClockSkewMinutes");
            changeLog.Add(Resources.ChangeLog.RemoveSingleSignon);
        }

        /// <summary>
        /// Copies each key/value pair into a ProfileTypeInformation, storing the license enum as
        /// its uint value, then empties the old list so the profiles live only in
        /// AvailableProfileTypes2. A null old list yields two empty lists. Example: one pair
        /// (profile "A", license value 2) becomes one record with Name "A" and RequiredLicense 2.
        /// </summary>
        private void Patch_AvailableProfileTypes_to_AvailableProfileTypes2(LanroLinInformation shellInformation)
        {
            shellInformation.AvailableProfileTypes2 = new List<ProfileTypeInformation>();
            if (shellInformation.AvailableProfileTypes == null)
            {
                shellInformation.AvailableProfileTypes = new List<System.Collections.Generic.KeyValuePair<ProfileInformation, LicenseInfoEnum>>();
                return;
            }

            foreach (var type in shellInformation.AvailableProfileTypes)
            {
                ProfileInformation information = type.Key;
                LicenseInfoEnum requiredLicense = type.Value;

                ProfileTypeInformation profileTypeInfo = new ProfileTypeInformation()
                {
                    Name = information.Name,
                    Type = information.Type,
                    RequiredLicense = (uint)requiredLicense,
                    SettingsXml = information.SettingsXml,
                };
                shellInformation.AvailableProfileTypes2.Add(profileTypeInfo);
            }

            shellInformation.AvailableProfileTypes.Clear();
        }

        /// <summary>
        /// Reverses the upgrade patch: each record becomes a ProfileInformation with
        /// AssemblyVersion fixed to "1.1" and a null Guid, paired with its license cast back to
        /// LicenseInfoEnum, and then AvailableProfileTypes2 is emptied. A null
        /// AvailableProfileTypes2 leaves an empty AvailableProfileTypes. Any Guid or assembly
        /// version the profiles had before the upgrade is not restored.
        /// </summary>
        private void Patch_AvailableProfileTypes2_to_AvailableProfileTypes(LanroLinInformation shellInformation)
        {
            shellInformation.AvailableProfileTypes = new List<System.Collections.Generic.KeyValuePair<ProfileInformation, LicenseInfoEnum>>();

            if (shellInformation.AvailableProfileTypes2 == null)
            {
                return;
            }

            foreach (var type in shellInformation.AvailableProfileTypes2)
            {
                ProfileInformation profileInfo = new ProfileInformation
                {
                    Name = type.Name,
                    Type = type.Type,
                    AssemblyVersion = "1.1",
                    Guid = null,
                    SettingsXml = type.SettingsXml,
                };

                shellInformation.AvailableProfileTypes.Add(new System.Collections.Generic.KeyValuePair<ProfileInformation, LicenseInfoEnum>(profileInfo, (LicenseInfoEnum)type.RequiredLicense));
            }

            shellInformation.AvailableProfileTypes2.Clear();
        }

        /// <summary>
        /// Replaces any existing touch list; the selected view itself is left unchanged.
        /// </summary>
        private void Patch_AvailableTouchTypes_to_SelectedTouchScreenView(LanroLinInformation shellInformation, bool isGxp)
        {
            shellInformation.GlobalSettings.AvailableTouchTypes = isGxp ? GetTouchScreensForGxp() : GetTouchScreensForNonGxps();
        }

        /// <summary>
        /// Exact string match: "1.1" gives true, while "1.0", "1.2" or "1.1.0" give false.
        /// </summary>
        private static bool IsGxp(string version)
        {
            return version == "1.1";
        }

        /// <summary>
        /// Four entries, the three standard ones plus GXP; the ViewName values match those the 1.0
        /// to 1.1 converter writes into SelectedTouchScreenView.
        /// </summary>
        private TouchTypeInformation[] GetTouchScreensForGxp()
        {
            return new TouchTypeInformation[] 
            {
                new TouchTypeInformation() { Name = "None", ViewName = "None" },
                new TouchTypeInformation() { Name = "ELO", ViewName = "ELOTouchSettings" },
                new TouchTypeInformation() { Name = "TSHARC", ViewName = "TSHARCTouchSettings" },
                new TouchTypeInformation() { Name = "GXP", ViewName = "GXPTouchSettings" },
            };
        }

        /// <summary>
        /// The same list without the GXP entry.
        /// </summary>
        private TouchTypeInformation[] GetTouchScreensForNonGxps()
        {
            return new TouchTypeInformation[] 
            {
                new TouchTypeInformation() { Name = "None", ViewName = "None" },
                new TouchTypeInformation() { Name = "ELO", ViewName = "ELOTouchSettings" },
                new TouchTypeInformation() { Name = "TSHARC", ViewName = "TSHARCTouchSettings" },
            };
        }
    }
}
