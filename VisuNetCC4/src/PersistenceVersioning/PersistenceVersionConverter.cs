/*
 * Upgrades a loaded project XML document in place to the current layout before it is processed. It
 * first renames a DataService element to XmlProject and then reads that element's Version
 * attribute. A revision of 0 shows a warning and skips every upgrade. Otherwise each version
 * threshold (below 4.1, 4.3 and 4.4) applies its own changes as an independent check, so an old
 * project such as 4.0 passes through all three steps in order. The 4.3 step calls helpers that
 * each look up nodes the helper before it created, so their call order matters.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Log = VisuNetCC4.Infrastructure.Log;

namespace VisuNetCC4.PersistenceVersioning
{
    /// <summary>
    /// This class is responsible for the Version Upgrading of project.xml files from previous top levels (e.g. from V3.1 to V4.0).
    /// The UpdatePersistence method is the main entry to this class and is applied after loading the XML project file, but before it is actually processed.
    /// </summary>
    public class PersistenceVersionConverter : IPersistenceVersionConverter
    {
        /// <summary>
        /// Used only to warn the user. It never reads or changes the document.
        /// </summary>
        private readonly IMessageBoxService messageBoxService;

        public PersistenceVersionConverter(IMessageBoxService messageBoxService)
        {
            this.messageBoxService = messageBoxService;
        }

        public void UpdatePersistence(XDocument doc)
        {
            // Only the first DataService element in document order is renamed, so files that use
            // that name are read like files that already use XmlProject.
            var dataServiceNodes = doc.Descendants("DataService");
            if (dataServiceNodes.Any())
            {
                dataServiceNodes.First().Name = "XmlProject";
            }

            var projectNode = doc.Descendants("XmlProject").FirstOrDefault();
            var projectVersion = Version.Parse(projectNode.Attribute("Version").Value);

            if (projectVersion.Revision == 0)
            {
                messageBoxService.ShowMessage("The loaded project has version 0.\nThis means that it was saved by a debug version.\nUsing such a project may cause undefined errors.", "Error", MessageButton.OK, MessageIcon.Warning);
                return;
            }


            if (projectVersion < new Version("4.1"))
            {
                doc.Descendants("XmlRMDevice")?.ToList().ForEach(device =>
                    {
                        // RemoveAll clears the content and attributes but keeps the element.
                        // LastSynchronizationTime below is removed entirely. A device never
                        // synchronized has neither.
                        device.Element("ShellInformationData")?.RemoveAll();

                        device.Element("LastSynchronizationTime")?.Remove();
                    });
                messageBoxService.ShowMessage("The project you are trying to load is not compatible with your current VisuNet Control Center version.  All device configurations will be reset and have to be downloaded from your devices again.  Your Project Structure and User Management settings in VisuNet Control Center will not be affected.", "Compatibility Warning", MessageButton.OK, MessageIcon.Warning);
                // The log repeats the user's message and adds the project version.
                Log.Warn(this, $"The project you are trying to load is not compatible with your current VisuNet Control Center version.  All device configurations will be reset and have to be downloaded from your devices again.  Your Project Structure and User Management settings in VisuNet Control Center will not be affected. Project Version: {projectVersion}");
            }

            //Introduce User-Management section >> Update to CC Version 4.3
            if (projectVersion < new Version("4.3"))
            {
                // UserGroups must exist before the two group helpers call First on it, and Users
                // must exist before AddAdminUserIfDoesntExist does the same, so these calls cannot
                // be reordered.
                AddUserGroupsNodeIfDoesntExist(doc);
                AddAdministratorUserGroupIfDoesntExist(doc);
                AddUsersUserGroupIfDoesntExist(doc);

                AddUsersNodeIfDoesntExist(doc);
                AddAdminUserIfDoesntExist(doc);
                AddNameToXmlRmDevices(doc);
                // Receives the version read from the file, not a version raised by earlier steps.
                FixServiceVersion(doc, projectVersion);
            }

            if (projectVersion < new Version("4.4"))
            {
                doc.Descendants("XmlRMDevice")?.ToList().ForEach(device =>
                {
                    // A device that already has OfflineData is left untouched, so its data is
                    // neither moved nor discarded a second time.
                    if (device.Element("OfflineData") != null)
                    {
                        return;
                    }

                    // LastShellVersion is dropped for good. It is not carried into OfflineData.
                    device.Element("LastShellVersion")?.Remove();

                    // Remove detaches each element from the device, but the variable still holds
                    // it, so it can be re-added under OfflineData below.
                    var lastServiceVersion = device.Element("LastServiceVersion");
                    lastServiceVersion?.Remove();

                    var updatedServiceVersion = device.Element("UpdatedServiceVersion");
                    updatedServiceVersion?.Remove();

                    var lastSyncDateTime = device.Element("LastSynchronizationTime");
                    lastSyncDateTime?.Remove();

                    var shellInformationData = device.Element("ShellInformationData");
                    shellInformationData?.Remove();

                    var discardOfflineData = true;
                    // discardOfflineData stays true unless both versions parse. Example: updated
                    // "1.3" and last "1.4" gives true, so the data is discarded. Updated "1.4" and
                    // last "1.3", or equal values, keep it. Empty strings written for 4.0.0-4.0.3
                    // never parse.
                    if (Version.TryParse(updatedServiceVersion?.Value, out var updatedSemanticVersion)
                        && Version.TryParse(lastServiceVersion?.Value, out var lastSemanticVersion))
                    {
                        discardOfflineData = updatedSemanticVersion < lastSemanticVersion;
                    }
                    if (!discardOfflineData)
                    {
                        // The XElement constructor ignores null content. With updated "1.4" and
                        // last "1.3", OfflineData holds the four elements that existed and skips
                        // the missing ones.
                        device.Add(new XElement("OfflineData", lastServiceVersion, updatedServiceVersion, lastSyncDateTime, shellInformationData));
                    }
                });

                // we remove the profiles property
                doc?.Descendants("XmlRMDevice")?.Elements("Profiles")?.Remove();

            }
        }

        /// <summary>
        /// Descendants is used, so a UserGroups element anywhere under the project counts as
        /// existing, not just a direct child.
        /// </summary>
        private void AddUserGroupsNodeIfDoesntExist(XDocument doc)
        {
            // First cannot fail here, since UpdatePersistence has already read the Version
            // attribute of this element.
            var projectNode = doc.Descendants("XmlProject").First();
            if (!projectNode.Descendants("UserGroups").Any())
            {
                projectNode.Add(new XElement("UserGroups"));
            }
        }

        private void AddAdministratorUserGroupIfDoesntExist(XDocument doc)
        {
            var userGroupsNode = doc.Descendants("UserGroups").First();
            // The match is on the Id attribute text, so Id "0" finds the group whatever its Name.
            // Every XmlUserGroup is read as carrying an Id.
            var administratorNode = userGroupsNode.Descendants("XmlUserGroup").Where(node => node.Attribute("Id").Value == "0").FirstOrDefault();
            if (administratorNode is null)
            {
                administratorNode = new XElement("XmlUserGroup");
                // The integer is written as the text "0", which the Id comparison above matches on
                // a later run.
                administratorNode.SetAttributeValue("Id", 0);
                administratorNode.SetAttributeValue("Name", "Administrator");
                administratorNode.SetAttributeValue("Privileges", "1, 2, 3, 4, 5, 6");
                userGroupsNode.Add(administratorNode);
            }
        }

        private void AddUsersUserGroupIfDoesntExist(XDocument doc)
        {
            var userGroupsNode = doc.Descendants("UserGroups").First();
            // Same lookup as for the administrator group, keyed on Id "1".
            var usersNode = userGroupsNode.Descendants("XmlUserGroup").Where(node => node.Attribute("Id").Value == "1").FirstOrDefault();
            if (usersNode is null)
            {
                usersNode = new XElement("XmlUserGroup");
                usersNode.SetAttributeValue("Id", 1);
                usersNode.SetAttributeValue("Name", "Users");
                // The Users group gets an empty privilege list.
                usersNode.SetAttributeValue("Privileges", string.Empty);
                userGroupsNode.Add(usersNode);
            }
        }

        private void AddUsersNodeIfDoesntExist(XDocument doc)
        {
            var projectNode = doc.Descendants("XmlProject").First();
            if (!projectNode.Descendants("Users").Any())
            {
                projectNode.Add(new XElement("Users"));
            }
        }

        private void AddAdminUserIfDoesntExist(XDocument doc)
        {
            var usersNode = doc.Descendants("Users").First();
            // The admin user is found by UserName, not Id. A user named Administrator with any Id
            // therefore stops another from being added.
            var adminNode = usersNode.Descendants("XmlUser").Where(node => node.Attribute("UserName").Value == "Administrator").FirstOrDefault();
            if (adminNode is null)
            {
                adminNode = new XElement("XmlUser");
                adminNode.SetAttributeValue("Id", 0);
                adminNode.SetAttributeValue("UserName", "Administrator");
                adminNode.SetAttributeValue("SingleSignOnName", string.Empty);
                // SetAttributeValue writes false as the text "false", and IsSuperUser below is
                // passed as the text "true" directly.
                adminNode.SetAttributeValue("HasPassword", false);
                // Links the user to the Administrator group, which has Id 0.
                adminNode.SetAttributeValue("UserGroupId", 0);
                adminNode.SetAttributeValue("IsSuperUser", "true");
                adminNode.SetAttributeValue("UserType", 0);
                usersNode.Add(adminNode);
            }
        }

        private void AddNameToXmlRmDevices(XDocument doc)
        {
            var xmlRmDevices = doc.Descendants("XmlRMDevice");
            foreach (var xmlRmDevice in xmlRmDevices)
            {
                // Elements looks only at direct children, so a Name nested deeper does not count.
                var name = xmlRmDevice.Elements("Name").FirstOrDefault();
                if (name is null)
                {
                    // The name is copied from the first HostName inside the device. First throws
                    // if the device has none.
                    xmlRmDevice.Add(new XElement("Name") { Value = xmlRmDevice.Descendants("HostName").First().Value });
                }
            }
        }

        private void FixServiceVersion(XDocument doc, Version projectVersion)
        {
            // Only called for projects below 4.3, so this covers 4.0 through 4.2. Other major
            // versions keep their service versions.
            if (projectVersion.Major == 4)
            {
                string lastServiceVersion = null;
                string updatedServiceVersion = null;
                if (projectVersion.Minor == 0 && (projectVersion.Build == 0 || projectVersion.Build == 1 || projectVersion.Build == 2 || projectVersion.Build == 3))
                {
                    // VisuNet Control Center v4.0.0.x - v4.0.3.x were using invalid data to compare.
                    // To be sure that a service update will be performed, we add invalid data.
                    updatedServiceVersion = string.Empty;
                    lastServiceVersion = string.Empty;
                }
                else if (projectVersion.Minor == 1 || projectVersion.Minor == 2)
                {
                    // VisuNet Control Center v4.1.x - v4.2.x didn't update the service after a full upgrade.
                    // To update the service we reset the version of it to last stable version.
                    updatedServiceVersion = "1.3";
                    // The last service version is set by a device synchronization, so we needn't to change it.
                }

                // SetElementValue creates the child or replaces its value. An empty string leaves
                // an empty element rather than removing it, and a null variable skips that
                // element.
                doc.Descendants("XmlRMDevice")?.ToList().ForEach(device =>
                {
                    if (!(lastServiceVersion is null))
                    {
                        device.SetElementValue("LastServiceVersion", lastServiceVersion);
                    }
                    if (!(updatedServiceVersion is null))
                    {
                        device.SetElementValue("UpdatedServiceVersion", updatedServiceVersion);
                    }
                });
            }
        }
    }
}
