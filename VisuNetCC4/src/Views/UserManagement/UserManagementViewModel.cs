/*
 * Builds the user and group lists from the project service, wraps each entry in a row view model,
 * and keeps two collections in step: the BindingListEx lists hold the data and the
 * ObservableCollections hold the rows. Every add and delete touches both, data first. Any
 * ListChanged on the users, the groups or a group's privilege list sets IsDirty. As a DevExpress
 * POCO view model, its public void methods become commands, with the matching Can methods as their
 * can-execute checks, and its virtual properties raise change notifications.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Services;

namespace VisuNetCC4.Views.UserManagement
{
    /// <summary>
    /// The user management dialog: edits copies of the project's users and user groups, which
    /// EditUsersHelper writes back on OK or Apply.
    /// </summary>
    [POCOViewModel]
    public class UserManagementViewModel : ViewModelBase
    {
        private readonly PrivilegeService _privilegeService;

        /// <summary>
        /// The constructor is protected, so instances come from DevExpress's POCO view model
        /// factory, which generates the notifying subclass.
        /// </summary>
        protected UserManagementViewModel(ProjectService projectService, PrivilegeService privilegeService)
        {
            _privilegeService = privilegeService;
            Users = new BindingListEx<XmlUser>(projectService.Users.Select(u => new XmlUser(u)));
            UserGroups = new BindingListEx<XmlUserGroup>(projectService.UserGroups.Select(g => new XmlUserGroup(g)));
            UserItems = new ObservableCollection<UsersViewModel>(Users.Select(CreateUserItem));
            GroupItems = new ObservableCollection<GroupsViewModel>(UserGroups.Select(CreateGroupItem));

            // Users raise ItemChanged for edits of their fields; privileges are lists of their own.
            Users.ListChanged += MarkDirty;
            // The handlers are attached only after the lists are filled, so loading them never
            // sets IsDirty.
            UserGroups.ListChanged += MarkDirty;
        }

        public BindingListEx<XmlUser> Users { get; }

        public BindingListEx<XmlUserGroup> UserGroups { get; }

        public ObservableCollection<UsersViewModel> UserItems { get; }

        public ObservableCollection<GroupsViewModel> GroupItems { get; }

        public virtual UsersViewModel SelectedUser { get; set; }

        public virtual GroupsViewModel SelectedGroup { get; set; }

        public virtual bool IsDirty { get; protected set; }

        /// <summary>
        /// ResetIsDirty is the only way IsDirty turns false again.
        /// </summary>
        public void ResetIsDirty()
        {
            IsDirty = false;
        }

        public void AddUser()
        {
            // A new id is one above the highest existing id; for example, ids 1, 2 and 5 give id 6
            // and the name User6. Max throws on an empty Users list, and Single throws unless
            // exactly one group is the default, so both conditions must hold before this runs.
            var user = new XmlUser(Users.Max(u => u.Id) + 1) { UserName = "User" + (Users.Max(u => u.Id) + 1), UserGroupId = UserGroups.Single(g => g.IsDefaultUserGroup).Id, UserType = UserType.LocalUser };
            user.ClearPassword();
            Users.Add(user);
            // The new row is assigned to SelectedUser before it is added, so the selection lands
            // on it.
            UserItems.Add(SelectedUser = CreateUserItem(user));
        }

        public bool CanAddUser()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_EDIT_USERS);
        }

        public void DeleteUser()
        {
            // The data is removed first, then its row. Both steps rely on CanDeleteUser having
            // checked that a user is selected.
            Users.Remove(SelectedUser.ReferencedUser);
            UserItems.Remove(SelectedUser);
        }

        public bool CanDeleteUser()
        {
            return SelectedUser != null && SelectedUser.CanDelete;
        }

        public void AddGroup()
        {
            var group = new XmlUserGroup(UserGroups.Max(g => g.Id) + 1) { Name = "Group" + (UserGroups.Max(g => g.Id) + 1) };
            UserGroups.Add(group);
            GroupItems.Add(SelectedGroup = CreateGroupItem(group));
        }

        public bool CanAddGroup()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_EDIT_USERS);
        }

        public void DeleteGroup()
        {
            // The group's users move to the default user group, so no user refers to a missing group.
            var group = SelectedGroup.ReferencedGroup;
            // Single is evaluated once for each moved user and throws unless exactly one default
            // group exists.
            foreach (var user in Users.Where(u => u.UserGroupId == group.Id))
            {
                user.UserGroupId = UserGroups.Single(g => g.IsDefaultUserGroup).Id;
            }

            UserGroups.Remove(group);
            GroupItems.Remove(SelectedGroup);
        }

        public bool CanDeleteGroup()
        {
            return SelectedGroup != null && SelectedGroup.CanDelete;
        }

        private UsersViewModel CreateUserItem(XmlUser user)
        {
            var item = UsersViewModel.Create(_privilegeService, Users, user);
            ((ISupportParentViewModel)item).ParentViewModel = this;
            return item;
        }

        private GroupsViewModel CreateGroupItem(XmlUserGroup group)
        {
            // The handler is hooked for each group as its row is made, both at load and in
            // AddGroup, so that privilege edits set IsDirty too.
            group.Privileges.ListChanged += MarkDirty;
            return GroupsViewModel.Create(_privilegeService, UserGroups, group);
        }

        /// <summary>
        /// The handler ignores which list changed and how: any add, remove, item change or reset
        /// marks the dialog as changed.
        /// </summary>
        private void MarkDirty(object sender, ListChangedEventArgs e)
        {
            IsDirty = true;
        }
    }
}
