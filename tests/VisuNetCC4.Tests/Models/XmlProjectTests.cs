using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using VisuNetCC4.Models;
using VisuNetCC4.Shared.Services;
using VisuNetServiceContracts;
using Xunit;

namespace VisuNetCC4.Tests.Models
{
    public class XmlProjectTests
    {
        [Fact]
        public void ProjectIsWrittenAndReadBack()
        {
            var project = new XmlProject { Id = 7 };
            project.Groups.Add(new XmlGroup(3) { Name = "Hall 1", Description = "North", ParentGroupId = 2 });
            project.DynamicGroups.Add(new XmlDynamicGroup { Name = "Offline", ShowOffline = true });
            var device = new XmlRMDevice("panel-01", 8080) { ParentGroupId = 3, PasswordHash = "hash", OfflineData = OfflineData() };
            device.IsDirty = true;
            project.Devices.Add(device);
            var user = new XmlUser(1) { UserName = "op", UserGroupId = 1, UserType = UserType.ActiveDirectoryUser, SingleSignOnName = @"corp\op" };
            user.SetPassword("secret");
            project.Users.Add(user);
            var userGroup = new XmlUserGroup(1) { Name = "Users" };
            userGroup.Privileges.Add(Privilege.CAN_REMOTELY_CONTROL);
            userGroup.Privileges.Add(Privilege.CAN_CONTROL_DEVICES);
            project.UserGroups.Add(userGroup);

            var loaded = Load(Save(project));

            Assert.Equal(7, loaded.Id);
            Assert.Equal(project.Guid, loaded.Guid);
            var group = Assert.Single(loaded.Groups);
            Assert.Equal((3, "Hall 1", "North", 2), (group.Id, group.Name, group.Description, group.ParentGroupId));
            var dynamicGroup = Assert.Single(loaded.DynamicGroups);
            Assert.Equal(("Offline", false, true, false), (dynamicGroup.Name, dynamicGroup.ShowOnline, dynamicGroup.ShowOffline, dynamicGroup.ShowOther));
            var loadedDevice = Assert.Single(loaded.Devices);
            Assert.Equal(("PANEL-01", "PANEL-01", 8080, 3, "hash"), (loadedDevice.Name, loadedDevice.HostName, loadedDevice.Port, loadedDevice.ParentGroupId, loadedDevice.PasswordHash));
            Assert.False(loadedDevice.IsDirty);
            var offline = loadedDevice.OfflineData;
            Assert.Equal(("2.5", "2.5", new DateTime(2024, 5, 6, 7, 8, 9)), (offline.LastServiceVersion, offline.UpdatedServiceVersion, offline.LastSynchronizationTime.Value));
            Assert.Equal("PANEL-01", offline.ShellInformationData.ComputerName);
            Assert.Equal("ELOTouchSettings", offline.ShellInformationData.GlobalSettings.SelectedTouchScreenView);
            Assert.Equal(30, offline.ShellInformationData.VisunetCCSettings.MaxClockSkewMinutes);
            var profile = Assert.Single(offline.ShellInformationData.ProfilesInfo);
            Assert.Equal(("Line 1", "5.2", RdpXml), (profile.Name, profile.AssemblyVersion, profile.SettingsXml));
            Assert.Equal(2816u, Assert.Single(offline.ShellInformationData.AvailableProfileTypes2).RequiredLicense);
            var loadedUser = Assert.Single(loaded.Users);
            Assert.Equal(("op", 1, UserType.ActiveDirectoryUser, @"corp\op"), (loadedUser.UserName, loadedUser.UserGroupId, loadedUser.UserType, loadedUser.SingleSignOnName));
            Assert.True(loadedUser.HasPassword);
            Assert.True(loadedUser.IsValidPassword("secret"));
            var loadedGroup = Assert.Single(loaded.UserGroups);
            Assert.Equal("Users", loadedGroup.Name);
            Assert.Equal(new[] { Privilege.CAN_REMOTELY_CONTROL, Privilege.CAN_CONTROL_DEVICES }, loadedGroup.Privileges.ToArray());
        }

        [Fact]
        public void GlobalIdAndVersionAreRequired()
        {
            var noGlobalId = Assert.Throws<InvalidOperationException>(() => Load("<XmlProject Version=\"4.0.0\"><Groups /></XmlProject>"));
            var noVersion = Assert.Throws<InvalidOperationException>(() => Load("<XmlProject GlobalId=\"3\"><Groups /></XmlProject>"));

            Assert.IsType<ArgumentNullException>(noGlobalId.InnerException);
            Assert.IsType<ArgumentNullException>(noVersion.InnerException);
        }

        [Fact]
        public void GuidAndSectionsOtherThanGroupsAreOptional()
        {
            var project = Load("<XmlProject Version=\"4.0.0\" GlobalId=\"3\"><Groups /></XmlProject>");

            Assert.Equal(3, project.Id);
            Assert.NotEqual(Guid.Empty, project.Guid);
            Assert.Empty(project.DynamicGroups);
            Assert.Empty(project.Devices);
            Assert.Empty(project.Users);
            Assert.Empty(project.UserGroups);
        }

        [Fact]
        public void UnknownElementsAreSkippedAndMissingDeviceValuesKeepTheirDefaults()
        {
            var project = Load(
                "<XmlProject Version=\"4.0.0\" GlobalId=\"3\"><Groups /><Archive><XmlGroup Id=\"9\" /></Archive>" +
                "<Devices><Note>old</Note><XmlRMDevice><Name>PLC</Name><HostName>PLC</HostName><Port>8080</Port><Colour>red</Colour></XmlRMDevice></Devices>" +
                "</XmlProject>");

            Assert.Empty(project.Groups);
            var device = Assert.Single(project.Devices);
            Assert.Equal(("PLC", 8080), (device.Name, device.Port));
            Assert.Equal(PasswordHashingService.HashPassword(string.Empty), device.PasswordHash);
            Assert.Null(device.OfflineData.LastSynchronizationTime);
        }

        private const string RdpXml = "<Settings><RemoteServer>10.0.0.5</RemoteServer><BlockClose>true</BlockClose></Settings>";

        private static XmlRMDeviceOfflineData OfflineData()
        {
            return new XmlRMDeviceOfflineData
            {
                LastServiceVersion = "2.5",
                UpdatedServiceVersion = "2.5",
                LastSynchronizationTime = new DateTime(2024, 5, 6, 7, 8, 9),
                ShellInformationData = new LanroLinInformation
                {
                    ComputerName = "PANEL-01",
                    GlobalSettings = new GlobalSettingsDataContract { SelectedTouchScreenView = "ELOTouchSettings" },
                    VisunetCCSettings = new VisunetCCSettingsDataContract { MaxClockSkewMinutes = 30 },
                    ProfilesInfo = new[] { new ProfileInformation { Name = "Line 1", Type = "LanroLin.Profiles.RDP.RdpConnection", AssemblyVersion = "5.2", SettingsXml = RdpXml } },
                    AvailableProfileTypes2 = new List<ProfileTypeInformation> { new ProfileTypeInformation { Name = "RDP", Type = "LanroLin.Profiles.RDP.RdpConnection", RequiredLicense = 2816 } },
                }
            };
        }

        /// <summary>
        /// Writes the project as ProjectService.SaveCurrentProjectToFile does, without the AES step.
        /// </summary>
        private static string Save(XmlProject project)
        {
            using (var textWriter = new StringWriter())
            {
                var ns = new XmlSerializerNamespaces();
                ns.Add(string.Empty, string.Empty);
                var writer = XmlWriter.Create(textWriter, new XmlWriterSettings { OmitXmlDeclaration = false, Indent = true });
                new XmlSerializer(typeof(XmlProject)).Serialize(writer, project, ns);
                return textWriter.ToString();
            }
        }

        /// <summary>
        /// Reads the project as ProjectLoader.LoadFromFile does, without the AES step.
        /// </summary>
        private static XmlProject Load(string text)
        {
            using (var textReader = new StringReader(text))
            {
                var document = XDocument.Load(textReader);
                return (XmlProject)new XmlSerializer(typeof(XmlProject)).Deserialize(document.CreateReader());
            }
        }
    }
}
