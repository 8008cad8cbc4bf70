/*
 * Converts saved device data between service versions 2.0 and 2.1. Upgrade stamps profiles with
 * the data's last service version and adds default secure tunnel and desktop sharing password
 * members. It also renames app types from short names to qualified connection type names, dropping
 * apps whose type it does not match. Downgrade nulls the new members and renames the types back.
 * UpgradeWithDefaults then replaces the tunnel, password and app lists with the connected device's
 * values.
 */
using System.Collections.Generic;
using System.Linq;
using VisuNetServiceContracts;
using VisuNetServiceContracts.DataTypes;
using System;

namespace VisuNetCC4.Models.ServiceVersioning
{
    public class ConverterForServiceVersion20To21 : ConverterForServiceVersionBase
    {
        public override Version ConvertsFromVersion
        {
            get { return new Version("2.0"); }
        }

        public override Version ConvertsToVersion
        {
            get { return new Version("2.1"); }
        }

        protected override void Downgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
            // Both members are new in 2.1, so they are nulled for 2.0 data.
            rmInfo.ShellInformationData.SecureTunnelServerInformation = null;
            rmInfo.ShellInformationData.DesktopSharingPassword = null;

            // Apps are renamed in place and the same objects move to the new list; apps of any
            // other type are dropped.
            if (rmInfo?.ShellInformationData?.AppsInformation != null)
            {
                List<AppInformation> appsToKeep = new List<AppInformation>();

                foreach (var app in rmInfo.ShellInformationData.AppsInformation)
                {
                    // The comparison ignores case. After an app is renamed to
                    // "ProcessExplorerApp", the second check no longer matches, so each app is
                    // added at most once. Example: types [ProcessExplorerConnection,
                    // GenericAppConnection, other] yield ProcessExplorerApp and GenericApp, and
                    // the third app is dropped.
                    if (string.Equals(app.Type, "LanroLin.Apps.ProcessExplorerConnection", StringComparison.OrdinalIgnoreCase))
                    {
                        app.Type = "ProcessExplorerApp";
                        appsToKeep.Add(app);
                    }

                    if (string.Equals(app.Type, "LanroLin.Apps.GenericApp.GenericAppConnection", StringComparison.OrdinalIgnoreCase))
                    {
                        app.Type = "GenericApp";
                        appsToKeep.Add(app);
                    }
                }

                rmInfo.ShellInformationData.AppsInformation = appsToKeep;
            }

            // Only the generic app template carries over to 2.0; every other template is dropped.
            if (rmInfo?.ShellInformationData?.AvailableAppTypes != null)
            {
                List<AppTemplate> appTypesToKeep = new List<AppTemplate>();

                foreach (var appType in rmInfo.ShellInformationData.AvailableAppTypes)
                {
                    if (string.Equals(appType.Type, "LanroLin.Apps.GenericApp.GenericAppConnection", StringComparison.OrdinalIgnoreCase))
                    {
                        appType.Type = "GenericApp";
                        appTypesToKeep.Add(appType);
                    }
                }

                rmInfo.ShellInformationData.AvailableAppTypes = appTypesToKeep;
            }
        }

        protected override void Upgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
            // This is the data's own last version string, for example "2.0", and it becomes each
            // profile's AssemblyVersion.
            var rmInfoServiceVersion = rmInfo.LastServiceVersion;

            var profiles = rmInfo.ShellInformationData.ProfilesInfo;
            if (profiles != null)
            {
                profiles.ToList().ForEach(profile => profile.AssemblyVersion = rmInfoServiceVersion);
            }

            ///cheap constructor to patch save file
            rmInfo.ShellInformationData.SecureTunnelServerInformation = new SecureTunnelServerDataContract()
            {
                SecureTunnelServiceEnabled = false,
                CertificatePath = "",
                CertificateList = new List<CertificateListItem>(),
                CertificateThumbprint = "",
                DefaultCertificatePath = "",
            };

            // Upgrade gives these two members non-null empty defaults, while Downgrade nulls them.
            rmInfo.ShellInformationData.DesktopSharingPassword = "";

            // Mirrors the downgrade filter: a case-insensitive match on the short names, renamed
            // to the qualified names. Apps of any other type are dropped, including apps that
            // already carry a qualified name.
            if (rmInfo?.ShellInformationData?.AppsInformation != null)
            {
                List<AppInformation> appsToKeep = new List<AppInformation>();

                foreach (var app in rmInfo.ShellInformationData.AppsInformation)
                {
                    if (string.Equals(app.Type, "ProcessExplorerApp", StringComparison.OrdinalIgnoreCase))
                    {
                        app.Type = "LanroLin.Apps.ProcessExplorerConnection";
                        appsToKeep.Add(app);
                    }

                    if (string.Equals(app.Type, "GenericApp", StringComparison.OrdinalIgnoreCase))
                    {
                        app.Type = "LanroLin.Apps.GenericApp.GenericAppConnection";
                        appsToKeep.Add(app);
                    }
                }

                rmInfo.ShellInformationData.AppsInformation = appsToKeep;
            }

            // Only "GenericApp" templates survive the upgrade, renamed to the qualified connection
            // type.
            if (rmInfo?.ShellInformationData?.AvailableAppTypes != null)
            {
                List<AppTemplate> appTypesToKeep = new List<AppTemplate>();

                foreach (var appType in rmInfo.ShellInformationData.AvailableAppTypes)
                {
                    if (string.Equals(appType.Type, "GenericApp", StringComparison.OrdinalIgnoreCase))
                    {
                        appType.Type = "LanroLin.Apps.GenericApp.GenericAppConnection";
                        appTypesToKeep.Add(appType);
                    }
                }

                rmInfo.ShellInformationData.AvailableAppTypes = appTypesToKeep;
            }
        }

        public override void UpgradeWithDefaults(ref XmlRMDeviceOfflineData savedOldRMInfo, XmlRMDeviceOfflineData currentRMInfo)
        {
            base.UpgradeWithDefaults(ref savedOldRMInfo, currentRMInfo);
            // Each member takes the connected device's reference, discarding whatever
            // savedOldRMInfo held; the lists are then shared with currentRMInfo, not copied.
            savedOldRMInfo.ShellInformationData.SecureTunnelServerInformation = currentRMInfo.ShellInformationData.SecureTunnelServerInformation;
            savedOldRMInfo.ShellInformationData.DesktopSharingPassword = currentRMInfo.ShellInformationData.DesktopSharingPassword;
            savedOldRMInfo.ShellInformationData.AvailableAppTypes = currentRMInfo.ShellInformationData.AvailableAppTypes;
            savedOldRMInfo.ShellInformationData.AppsInformation = currentRMInfo.ShellInformationData.AppsInformation;
        }

        public override void GetUpgradeChangeLog(ref List<string> changeLog)
        {
            changeLog.Add("Added: Desktop Sharing Secure Tunnel Settings");
            changeLog.Add("Added: Desktop Sharing Password");
        }

        public override void GetDowngradeChangeLog(ref List<string> changeLog)
        {
            changeLog.Add("Removed: Desktop Sharing Secure Tunnel Settings");
            changeLog.Add("Removed: Desktop Sharing Password");
        }
    }
}
