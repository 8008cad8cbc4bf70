using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Messages;
using VisuNetCC4.Models;
using VisuNetCC4.Services;

namespace VisuNetCC4.Views.UserManagement {
    /// <summary>
    /// Edits one group in place through the referenced XmlUserGroup. Name errors are checked
    /// against the other groups in the list.
    /// </summary>
    [POCOViewModel]
    public class GroupsViewModel : ViewModelBase, INotifyDataErrorInfo {
        private readonly IEnumerable<XmlUserGroup> _userGroups;
        private readonly XmlUserGroup _referencedUserGroup;
        private readonly PrivilegeService _privilegeService;

        /// <summary>
        /// Factory method to allow us to inject services.
        /// </summary>
        public static GroupsViewModel Create(PrivilegeService privilegeService, IEnumerable<XmlUserGroup> userGroups, XmlUserGroup referencedGroup) {
            // ViewModelSource builds the POCO-generated subclass, which is why the constructor is
            // protected.
            return ViewModelSource.Create(() => new GroupsViewModel(privilegeService, userGroups, referencedGroup, false));
        }

        /// <summary>
        /// Alternative factory method specifically for design-time help with the 
        /// .xaml surface.
        /// </summary>
        public static GroupsViewModel CreateForDesignTime(XmlUserGroup referencedGroup) {
            // Design-time instances get no privilege service and no group list.
            return ViewModelSource.Create(() => new GroupsViewModel(null, null, referencedGroup, true));
        }

        /// <summary>
        /// Protected constructor ensures this view model class is not instantiated directly
        /// by calling code.  
        /// Access to this type is only through the Create or CreateForDesignTime methods.
        /// </summary>
        protected GroupsViewModel(PrivilegeService privilegeService, IEnumerable<XmlUserGroup> userGroups, XmlUserGroup referencedGroup, bool designTime) {
            _referencedUserGroup = referencedGroup;

            // In design mode only the referenced group is kept. AllPrivileges, the group list and
            // the privilege service stay unset.
            if (ViewModelBase.IsInDesignMode || designTime) {
                return;
            }

            _privilegeService = privilegeService;
            _userGroups = userGroups;

            // Collect a list of available privileges in display order.
            AllPrivileges = (IEnumerable<Privilege>)Enum.GetValues(typeof (Privilege));
        }

        /// <summary>
        /// Property: get or set [EDITABLE] name.
        /// </summary>
        public string Name {
            get { return _referencedUserGroup.Name; }
            set {
                // Assigning the current name changes nothing and raises no notification.
                if (value != Name) {
                    _referencedUserGroup.Name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Property: get user group privileges.
        /// </summary>
        public BindingListEx<Privilege> Privileges {
            // This is the group's own list, so changes made through the binding go straight into
            // the group.
            get { return _referencedUserGroup.Privileges; }
        }

        /// <summary>
        /// Property: get user group object referenced by editor.
        /// </summary>
        public XmlUserGroup ReferencedGroup {
            get { return _referencedUserGroup; }
        }

        /// <summary>
        /// Enable Delete when the group:
        ///   1.) is not the administrator group and
        ///   2.) is not the default group and
        ///   3.) the user has privilege to delete a group.
        /// </summary>
        public bool CanDelete {
            get { return !ReferencedGroup.IsAdminUserGroup && !ReferencedGroup.IsDefaultUserGroup && _privilegeService.HasPrivilege(Privilege.CAN_EDIT_USERS); }
        }

        /// <summary>
        /// Make privileges read only if:
        /// 1.) this is the administrator group or
        /// 2.) the user does not have privilege to change the privileges.
        /// </summary>
        public bool ArePrivilegesReadOnly {
            get { return _referencedUserGroup.IsAdminUserGroup || !_privilegeService.HasPrivilege(Privilege.CAN_EDIT_USERS); }
        }

        /// <summary>
        /// List of all privileges in display order.
        /// </summary>
        public IEnumerable<Privilege> AllPrivileges { get; private set; }

        /// <summary>
        /// Group Name field enabled when the referenced group is not the default group.
        /// and the user has the privilege to change group name.
        /// </summary>
        public bool RenameGroupNameAllowed {
            get { return _referencedUserGroup != null && !_referencedUserGroup.IsDefaultGroup && _privilegeService.HasPrivilege(Privilege.CAN_EDIT_USERS); }
        }

        #region Error handling interface implementation

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged {
            add {
            }
            remove {
                // do nothing.
            }
        }

        /// <summary>
        /// Same two rules that GetErrors reports for Name.
        /// </summary>
        public bool HasErrors {
            get { return IsNameBlank() || IsNameDuplicated(); }
        }

        /// <summary>
        /// Only "Name" has errors. Any other property name, including null or empty, yields
        /// nothing.
        /// </summary>
        public IEnumerable GetErrors(string propertyName) {
            if (propertyName == "Name") {
                if (IsNameBlank()) {
                    yield return "Group name must not be empty.";
                }
                if (IsNameDuplicated()) {
                    yield return "Group name must be unique.";
                }
            }
        }

        /// <summary>
        /// Enumerate all groups other than the referenced group.
        /// </summary>
        private IEnumerable<XmlUserGroup> OtherUserGroups() {
            // Groups are told apart by Id, so the edited group is never compared with itself, even
            // after a rename.
            return _userGroups.Where(u => u.Id != _referencedUserGroup.Id);
        }

        private bool IsNameBlank() {
            return string.IsNullOrWhiteSpace(Name);
        }

        private bool IsNameDuplicated() {
            // Exact, case-sensitive match. Two blank names count as duplicated here, whereas the
            // check in EditUsersHelper skips blanks.
            return OtherUserGroups().Any(u => u.Name == Name);
        }

        #endregion
    }
}
