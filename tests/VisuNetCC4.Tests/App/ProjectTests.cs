/*
 * Checks that a project built in a ProjectService comes back whole after a save and a reopen
 * through LoadProjectCommand, and that starting a new project resets it to the administrator. It
 * also checks that saves and opens update the recent-file record, and how older, debug-saved and
 * unreadable files are handled. Each test instance owns one temporary file, deleted in Dispose,
 * plus fake dialog and message box services; a test answers the login dialog by setting
 * dialogs.FillIn before it loads. The constructor builds the services in dependency order, binds
 * this ProjectService into the container, and starts a new project, so every test begins from the
 * default administrator state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.Mvvm;
using VisuNetCC4.Commands;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Models.ServiceVersioning;
using VisuNetCC4.PersistenceVersioning;
using VisuNetCC4.Services;
using VisuNetServiceContracts;
using Xunit;

namespace VisuNetCC4.Tests.App
{
    /// <summary>
    /// New, open and save as the main window runs them: ProjectService, and LoadProjectCommand with
    /// ProjectLoader, PersistenceVersionConverter and the login of ChangeUserCommand.
    /// </summary>
    [Collection("App")]
    public class ProjectTests : IDisposable
    {
        /// <summary>
        /// Profile settings XML that must come back unchanged after a save and a load; the test
        /// compares it with SettingsXml by exact string equality.
        /// </summary>
        private const string RdpXml = "<Settings><RemoteServer>10.0.0.5</RemoteServer><BlockClose>true</BlockClose></Settings>";

        /// <summary>
        /// Path.GetTempFileName creates an empty file on disk, so each test gets its own path;
        /// xUnit builds a new instance for every test, and Dispose removes the file.
        /// </summary>
        private readonly string file = Path.GetTempFileName();
        private readonly FakeDialogService dialogs = new FakeDialogService();
        private readonly FakeMessageBoxService messages = new FakeMessageBoxService();
        /// <summary>
        /// This one instance is given to both ProjectService and ChangeUserCommand, so saving and
        /// logging in write to the same recent-file record.
        /// </summary>
        private readonly LastProjectService lastProject = new LastProjectService();
        private readonly ProjectService projectService;
        private readonly PrivilegeService privileges;
        private readonly LoadProjectCommand loadProject;

        public ProjectTests()
        {
            var messenger = new Messenger();
            privileges = new PrivilegeService(messenger);
            projectService = new ProjectService(messenger, lastProject, privileges);
            // ProjectLoader grants the administrators group its privileges through the program's ProjectService.
            IoC.Instance.Kernel.Bind<ProjectService>().ToMethod(context => projectService);
            // Gets the fakes, so its login dialog is answered by dialogs.FillIn and its error
            // boxes are counted in messages.Messages.
            var changeUser = new ChangeUserCommand(dialogs, messages, projectService, new SingleSignOnService(), lastProject);
            // The PersistenceVersionConverter reports to the same messages fake, so its
            // compatibility and debug-build warnings are counted together with the login errors.
            loadProject = new LoadProjectCommand(new ProjectLoader(new PersistenceVersionConverter(messages), new ServiceVersionConverter()), projectService, changeUser);
            // Starts from the default project: only the administrator user and user groups 0 and
            // 1, as NewProjectStartsOverWithTheAdministrator asserts.
            projectService.StartNewProject();
        }

        /// <summary>
        /// xUnit calls Dispose even when a test fails, so the temporary file never outlives its
        /// test.
        /// </summary>
        public void Dispose() => File.Delete(file);

        [Fact]
        public void SavedProjectOpensAgainOnceItsUserLogsIn()
        {
            // Group 3 is the parent that the device below names through ParentGroupId 3; all four
            // values are read back in one tuple after the load.
            projectService.Groups.Add(new XmlGroup(3) { Name = "Hall 1", Description = "North", ParentGroupId = 2 });
            projectService.DynamicGroups.Add(new XmlDynamicGroup { Name = "Offline", ShowOffline = true });
            // The host name is given in lower case, yet the load is expected to return "PANEL-01",
            // so the round trip yields the upper-case form.
            projectService.Devices.Add(new XmlRMDevice("panel-01", 8080) { ParentGroupId = 3, PasswordHash = "hash", OfflineData = OfflineData() });
            var user = new XmlUser(1) { UserName = "op", UserGroupId = 1, UserType = UserType.ActiveDirectoryUser, SingleSignOnName = @"corp\op" };
            // A password on a user makes the saved file require a login when it is opened, unlike
            // the passwordless file in SavedAndOpenedProjectsBecomeTheRecentFile.
            user.SetPassword("secret");
            projectService.Users.Add(user);
            // Group 1 gets only CAN_REMOTELY_CONTROL, so after logging in as op the test expects
            // that privilege and not CAN_EDIT_USERS.
            projectService.UserGroups.Single(g => g.Id == 1).Privileges.Add(Privilege.CAN_REMOTELY_CONTROL);
            // Taken before the save to show that the reopened project keeps this identity rather
            // than the one StartNewProject creates next.
            var guid = projectService.CurrentProjectGuid;
            projectService.SaveCurrentProjectToFile(new FileInfo(file));
            // Empties the service, so everything found after the load must have come from the
            // file.
            projectService.StartNewProject();

            // A wrong password keeps the dialog open; the test's dialog then gives up.
            dialogs.FillIn = vm => Fill(vm, "op", "wrong");
            loadProject.LoadProject(new FileInfo(file));
            // The refused login leaves the empty project in place; the single message is the login
            // error.
            Assert.Empty(projectService.Devices);
            Assert.Single(messages.Messages);

            dialogs.FillIn = vm => Fill(vm, "op", "secret");
            loadProject.LoadProject(new FileInfo(file));

            Assert.Equal(guid, projectService.CurrentProjectGuid);
            Assert.Equal("op", projectService.CurrentUser.UserName);
            Assert.True(privileges.HasPrivilege(Privilege.CAN_REMOTELY_CONTROL));
            Assert.False(privileges.HasPrivilege(Privilege.CAN_EDIT_USERS));
            var group = Assert.Single(projectService.Groups);
            Assert.Equal((3, "Hall 1", "North", 2), (group.Id, group.Name, group.Description, group.ParentGroupId));
            var dynamicGroup = Assert.Single(projectService.DynamicGroups);
            // ShowOnline and ShowOther were never set, so they come back as false.
            Assert.Equal(("Offline", false, true, false), (dynamicGroup.Name, dynamicGroup.ShowOnline, dynamicGroup.ShowOffline, dynamicGroup.ShowOther));
            var device = Assert.Single(projectService.Devices);
            Assert.Equal(("PANEL-01", 8080, 3, "hash"), (device.HostName, device.Port, device.ParentGroupId, device.PasswordHash));
            var offline = device.OfflineData;
            // LastSynchronizationTime is nullable, hence .Value; the timestamp must survive down
            // to the second.
            Assert.Equal(("2.5", new DateTime(2024, 5, 6, 7, 8, 9)), (offline.LastServiceVersion, offline.LastSynchronizationTime.Value));
            Assert.Equal(30, offline.ShellInformationData.VisunetCCSettings.MaxClockSkewMinutes);
            var profile = Assert.Single(offline.ShellInformationData.ProfilesInfo);
            Assert.Equal(("Line 1", RdpXml), (profile.Name, profile.SettingsXml));
            var loadedUser = projectService.Users.Single(u => u.Id == 1);
            Assert.Equal((UserType.ActiveDirectoryUser, @"corp\op"), (loadedUser.UserType, loadedUser.SingleSignOnName));
            // Saved by a release build: no "debug version" warning.
            Assert.Single(messages.Messages);
        }

        [Fact]
        public void NewProjectStartsOverWithTheAdministrator()
        {
            projectService.Devices.Add(new XmlRMDevice("panel-01", 8080));
            projectService.Users.Add(new XmlUser(1) { UserName = "op", UserGroupId = 1 });
            // Makes op the current user, so the reset must also switch back to the administrator.
            projectService.ChangeCurrentUser(projectService.Users.Single(u => u.Id == 1));
            var guid = projectService.CurrentProjectGuid;

            projectService.StartNewProject();

            Assert.NotEqual(guid, projectService.CurrentProjectGuid);
            Assert.Empty(projectService.Devices);
            // Assert.Equal compares the sequences in order, so a new project lists group 0 before
            // group 1.
            Assert.Equal(new[] { 0, 1 }, projectService.UserGroups.Select(g => g.Id));
            Assert.True(Assert.Single(projectService.Users).IsAdminUser);
            Assert.True(projectService.CurrentUser.IsAdminUser);
            // The privileges are recomputed for the administrator after the reset.
            Assert.True(privileges.HasPrivilege(Privilege.CAN_EDIT_USERS));
        }

        [Fact]
        public void SavedAndOpenedProjectsBecomeTheRecentFile()
        {
            projectService.SaveCurrentProjectToFile(new FileInfo(file));
            // Saving alone records the path as the last project.
            Assert.Equal(file, lastProject.GetLastProject());

            lastProject.Clear();
            // After Clear the last project reads as an empty string, not null.
            Assert.Equal(string.Empty, lastProject.GetLastProject());

            // Without any password the project opens for the administrator, with no login.
            loadProject.LoadProject(new FileInfo(file));
            Assert.Equal(file, lastProject.GetLastProject());
            // The user who opened the file is recorded as well; with no password on the file, that
            // user is the administrator.
            Assert.Equal("Administrator", lastProject.GetLastUserName());
            Assert.Empty(dialogs.Shown);
        }

        [Fact]
        public void OlderProjectFileIsUpgradedWhenOpened()
        {
            // A hand-written file in the older format: a DataService root with version 4.0, one
            // device, and no users or user groups.
            File.WriteAllText(file,
                "<DataService Version=\"4.0\" GlobalId=\"1\"><Groups /><DynamicGroups />" +
                "<Devices><XmlRMDevice><HostName>PANEL-02</HostName><Port>9000</Port></XmlRMDevice></Devices></DataService>",
                Encoding.UTF8);

            loadProject.LoadProject(new FileInfo(file));

            // A device never synchronized has no shell information to reset.
            Assert.Contains("not compatible", Assert.Single(messages.Messages));
            // The device's Name is expected to equal the HostName given in the file.
            Assert.Equal("PANEL-02", Assert.Single(projectService.Devices).Name);
            // Sorted first, so the test does not depend on the order in which the upgrade adds the
            // default groups.
            Assert.Equal(new[] { 0, 1 }, projectService.UserGroups.Select(g => g.Id).OrderBy(id => id));
            // The file has no users, so the loaded project falls back to the administrator and the
            // administrator's full privileges.
            Assert.True(projectService.CurrentUser.IsAdminUser);
            Assert.True(privileges.HasPrivilege(Privilege.CAN_EDIT_USERS));
        }

        [Fact]
        public void DebugSaveIsOpenedWithAWarningAndUnreadableFileIsRefused()
        {
            // A minimal project with only a passwordless administrator, so it opens with no login
            // and the only message is the debug-version warning.
            File.WriteAllText(file, "<XmlProject Version=\"4.4.0.0\" GlobalId=\"1\"><Groups /><Users><XmlUser Id=\"0\" UserName=\"Administrator\" HasPassword=\"False\" UserGroupId=\"0\" /></Users><UserGroups><XmlUserGroup Id=\"0\" Name=\"Administrators\" /></UserGroups></XmlProject>");
            loadProject.LoadProject(new FileInfo(file));
            Assert.Contains("debug version", Assert.Single(messages.Messages));

            File.WriteAllText(file, "not a project");
            projectService.Devices.Add(new XmlRMDevice("panel-01", 8080));
            // Content that is not a project makes LoadProject throw InvalidDataException rather
            // than open an empty project.
            Assert.Throws<InvalidDataException>(() => loadProject.LoadProject(new FileInfo(file)));
            // The device added before the failed load is still there, so a refused file leaves the
            // current project untouched.
            Assert.Single(projectService.Devices);
        }

        /// <summary>
        /// Reflection is used because the login view model reaches FillIn as object; the property
        /// names must match that view model's.
        /// </summary>
        private static void Fill(object loginViewModel, string userName, string password)
        {
            loginViewModel.GetType().GetProperty("UserName").SetValue(loginViewModel, userName);
            loginViewModel.GetType().GetProperty("Password").SetValue(loginViewModel, password);
        }

        /// <summary>
        /// A fully populated record, so the round trip also covers nested shell information,
        /// settings, profiles and profile types.
        /// </summary>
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
                    VisunetCCSettings = new VisunetCCSettingsDataContract { MaxClockSkewMinutes = 30 },
                    ProfilesInfo = new[] { new ProfileInformation { Name = "Line 1", Type = "LanroLin.Profiles.RDP.RdpConnection", AssemblyVersion = "5.2", SettingsXml = RdpXml } },
                    AvailableProfileTypes2 = new List<ProfileTypeInformation> { new ProfileTypeInformation { Name = "RDP", Type = "LanroLin.Profiles.RDP.RdpConnection", RequiredLicense = 2816 } },
                }
            };
        }
    }
}
