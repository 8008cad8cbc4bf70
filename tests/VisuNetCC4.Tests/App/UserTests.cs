/*
 * Tests logging in with ChangeUserCommand, editing users and groups in UserManagementViewModel,
 * and the own-password dialog, against a project whose administrator, op and sso users the
 * constructor adds. Logins are answered through FakeDialogService by setting login properties with
 * reflection. Management edits are made on copies, so the test copies them back into the project
 * and calls UpdateCurrentUserPrivileges in the order that applying the edits needs. The privileges
 * asserted come from the PrivilegeService shared with the project.
 */
using System.Linq;
using System.Security.Principal;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using VisuNetCC4.Commands;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Services;
using VisuNetCC4.Views.UserManagement;
using Xunit;

namespace VisuNetCC4.Tests.App
{
    [Collection("App")]
    public class UserTests
    {
        private readonly FakeDialogService dialogs = new FakeDialogService();
        private readonly FakeMessageBoxService messages = new FakeMessageBoxService();
        private readonly PrivilegeService privileges;
        private readonly ProjectService projectService;

        public UserTests()
        {
            var messenger = new Messenger();
            privileges = new PrivilegeService(messenger);
            projectService = new ProjectService(messenger, new LastProjectService(), privileges);
            projectService.StartNewProject();
            // Gives the administrator a password, so a login as Administrator with op's password
            // "secret" is refused below.
            projectService.Users.Single().SetPassword("admin");
            var op = new XmlUser(1) { UserName = "op", UserGroupId = 1 };
            op.SetPassword("secret");
            projectService.Users.Add(op);
            // Mapped to the current Windows account name, so single sign-on picks this user
            // without a password.
            projectService.Users.Add(new XmlUser(2) { UserName = "sso", UserGroupId = 1, UserType = UserType.ActiveDirectoryUser, SingleSignOnName = WindowsIdentity.GetCurrent().Name });
        }

        [Fact]
        public void ChangeUserLogsInWithAPasswordOrBySingleSignOn()
        {
            var command = new ChangeUserCommand(dialogs, messages, projectService, new SingleSignOnService(), new LastProjectService());

            dialogs.FillIn = vm => Set(vm, "UseSingleSignOn", true);
            command.ShowDialogAndChangeUsers();
            Assert.Equal("sso", projectService.CurrentUser.UserName);

            dialogs.FillIn = vm => { Set(vm, "UserName", "Administrator"); Set(vm, "Password", "secret"); };
            // Administrator with the wrong password is refused: the user stays sso, and one error
            // message is shown.
            command.ShowDialogAndChangeUsers();
            Assert.Equal("sso", projectService.CurrentUser.UserName);
            Assert.Single(messages.Messages);

            dialogs.FillIn = vm => { Set(vm, "UserName", "op"); Set(vm, "Password", "secret"); };
            command.ShowDialogAndChangeUsers();
            Assert.Equal("op", projectService.CurrentUser.UserName);
            // Group 1 lacks CAN_EDIT_USERS, so op loses the administrator's right to edit users.
            Assert.False(privileges.HasPrivilege(Privilege.CAN_EDIT_USERS));
        }

        [Fact]
        public void EditedUsersAndGroupsReplaceTheProjectsAndTheCurrentUserFollows()
        {
            var management = ViewModelSource<UserManagementViewModel>.Create(projectService, privileges);
            management.AddGroup();
            management.SelectedGroup.Privileges.Add(Privilege.CAN_EDIT_USERS);
            var admin = management.UserItems.Single(u => u.IsAdminUser);
            admin.UserName = "Root";
            Assert.True(management.IsDirty);
            // The rename changes only the management copy; the project's current user keeps the
            // old name until the copies are applied.
            Assert.Equal("Administrator", projectService.CurrentUser.UserName);

            // What EditUsersHelper does on OK: the project gets copies, then the current user's rights.
            projectService.Users.Clear();
            projectService.UserGroups.Clear();
            management.Users.ToList().ForEach(u => projectService.Users.Add(new XmlUser(u)));
            management.UserGroups.ToList().ForEach(g => projectService.UserGroups.Add(new XmlUserGroup(g)));
            // Run after the copies are in, so the current user is looked up again among the new
            // objects.
            projectService.UpdateCurrentUserPrivileges();

            // The two default groups plus the one added.
            Assert.Equal(3, projectService.UserGroups.Count);
            // Same, not Equal: the current user must be the new copy, not the object from before.
            Assert.Same(projectService.Users.Single(u => u.IsAdminUser), projectService.CurrentUser);
            Assert.Equal("Root", projectService.CurrentUser.UserName);
        }

        [Fact]
        public void UserAndGroupRulesProtectTheAdministratorTheDefaultGroupsAndUniqueNames()
        {
            var management = ViewModelSource<UserManagementViewModel>.Create(projectService, privileges);
            var op = management.UserItems.Single(u => u.UserName == "op");
            op.UserName = "sso";
            Assert.True(op.HasErrors);
            // Names are compared across all users, so taking the sso user's name gives exactly
            // this error.
            Assert.Equal(new[] { "User name must be unique." }, op.GetErrors("UserName").Cast<string>());
            op.UserName = "op";
            Assert.False(op.HasErrors);

            Assert.False(management.UserItems.Single(u => u.IsAdminUser).CanDelete);
            Assert.True(op.CanDelete);
            // Neither default group can be deleted, while the group added below can be.
            Assert.All(management.GroupItems, g => Assert.False(g.CanDelete));

            management.AddGroup();
            var group = management.SelectedGroup;
            op.UserGroupId = group.ReferencedGroup.Id;
            Assert.True(management.CanDeleteGroup());
            management.DeleteGroup();
            // Deleting a group moves its users to group 1.
            Assert.Equal(1, op.UserGroupId);

            // A user without the privilege may change nothing.
            projectService.ChangeCurrentUser(projectService.Users.Single(u => u.UserName == "op"));
            management = ViewModelSource<UserManagementViewModel>.Create(projectService, privileges);
            Assert.False(management.CanAddUser());
            // Every user item is read-only and none can be deleted for a user without the
            // privilege.
            Assert.True(management.UserItems.All(u => u.FieldsAreReadOnly && !u.CanDelete));
        }

        [Fact]
        public void OwnPasswordNeedsTheOldOneAndTwoMatchingNewOnes()
        {
            var user = projectService.Users.Single(u => u.UserName == "op");
            var dialog = new ChangeOwnPasswordDialogViewModel(user) { Password1 = "new", Password2 = "new" };
            // With a password set, leaving CurrentPassword empty is an error even though both new
            // passwords match.
            Assert.True(dialog.HasErrors);

            dialog.CurrentPassword = "secret";
            Assert.False(dialog.HasErrors);

            dialog.Password2 = "other";
            Assert.True(dialog.HasErrors);

            user.ClearPassword();
            // A user without a password needs no current password, and a fresh dialog starts
            // without errors.
            Assert.False(new ChangeOwnPasswordDialogViewModel(user).HasErrors);
        }

        /// <summary>
        /// Reflection, because the login view model reaches FillIn as object; the property must
        /// exist on its type.
        /// </summary>
        private static void Set(object viewModel, string property, object value)
        {
            viewModel.GetType().GetProperty(property).SetValue(viewModel, value);
        }
    }
}
