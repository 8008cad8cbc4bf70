/*
 * Runs the modal users-and-groups editor and writes its edited lists back into ProjectService.
 * Each call creates a new UserManagementViewModel from the project and privilege services and
 * shows it with OK, Cancel and Apply buttons. OK and Apply validate the edits first. On success,
 * both project collections are rebuilt from the edited entries, current-user privileges are
 * refreshed, the dirty flag is reset and a ProjectDirtyMessage is sent. Apply keeps the dialog
 * open in every case; OK keeps it open only when validation fails, and then shows the first error
 * message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using VisuNetCC4.Infrastructure.Messages;
using VisuNetCC4.Models;
using VisuNetCC4.Services;

namespace VisuNetCC4.Views.UserManagement {
    internal class EditUsersHelper {
        private readonly IMessenger _messenger;
        private readonly IMessageBoxService _messageBoxService;
        private readonly ProjectService _projectService;
        private readonly PrivilegeService _privilegeService;
        private readonly IDialogService _resizeableDialogService;

        private UserManagementViewModel _viewModel;
        private UICommand okButton;
        private UICommand applyButton;
        private UICommand cancelButton;
        /// <summary>
        /// Holds the messages from the latest IsValid run only; IsValid clears it at the start, and
        /// only the first entry is ever shown.
        /// </summary>
        private List<string> _errors = new List<string>();

        public EditUsersHelper(IMessenger messenger, IMessageBoxService messageBoxService, ProjectService projectService, PrivilegeService privilegeService, IDialogService resizeableDialogService) {
            _messenger = messenger ?? throw new ArgumentNullException("messenger");
            _messageBoxService = messageBoxService ?? throw new ArgumentNullException("messageBoxService");
            _projectService = projectService ?? throw new ArgumentNullException("projectService");
            _privilegeService = privilegeService ?? throw new ArgumentNullException("privilegeService");
            _resizeableDialogService = resizeableDialogService ?? throw new ArgumentNullException("resizeableDialogService");
        }

        /// <summary>
        /// Synchronously displays a modal dialog that lets you edit the list of users and groups.
        /// </summary>
        public void ShowDialogAndUpdateUsers() {
            // Each call starts from a new view model built from the current services.
            _viewModel = ViewModelSource<UserManagementViewModel>.Create(_projectService, _privilegeService);
            // The pressed button is not inspected. Cancel changes nothing because the project is
            // written only from OnOkay and OnApply.
            ShowDialog();
        }

        /// <summary>
        /// Asks the DialogService to present the modal users and groups dialog.
        /// </summary>
        private UICommand ShowDialog() {
            // By default, caption is computed from the Id (accessed via the UICommands dictionary in the DefaultDialogService). 
            // The UICommand.Id can be either a MessageBoxResult or a string. If it is a MessageBoxResult, the caption is one 
            // of the standard localized Windows captions. If the Id is a string, the caption is just that string value.
            okButton = new UICommand {
                Caption = Properties.Strings.DialogButton_Okay,
                IsDefault = true,
                Command = new DelegateCommand<CancelEventArgs>(OnOkay, _ => true),
                IsCancel = false
            };
            // Apply is enabled only while the view model is dirty. UpdateProjectService resets
            // that flag, so Apply stays disabled until the next edit.
            applyButton = new UICommand {
                Caption = Properties.Strings.DialogButton_Apply,
                IsDefault = false,
                Command = new DelegateCommand<CancelEventArgs>(OnApply, _ => _viewModel.IsDirty),
                IsCancel = false,
                Id = "Apply"
            };
            cancelButton = new UICommand {
                Caption = Properties.Strings.DialogButton_Cancel,
                IsDefault = false,
                IsCancel = true,
                Id = MessageBoxResult.Cancel
            };
            return _resizeableDialogService.ShowDialog(new[] { okButton, cancelButton, applyButton }, "Edit Users", typeof (UserManagementView).Name, _viewModel);
        }

        private void OnOkay(CancelEventArgs e) {
            if (IsValid()) {
                UpdateProjectService();
            }
            else {
                // Cancelling the close keeps the dialog open so the user can correct the listed
                // problem.
                e.Cancel = true;
                _messageBoxService.ShowMessage(_errors.First(), "Error", MessageButton.OK, MessageIcon.Error);
            }
        }

        private void OnApply(CancelEventArgs e) {
            // Apply never closes the dialog. Cancel is set before validation so that both branches
            // keep it open.
            e.Cancel = true;

            if (IsValid()) {
                UpdateProjectService();
            }
            else {
                _messageBoxService.ShowMessage(_errors.First(), "Error", MessageButton.OK, MessageIcon.Error);
            }
        }

        private void UpdateProjectService() {
            // User collection has been modified. Update ProjectService's user collection.
            _projectService.Users.Clear();
            _projectService.UserGroups.Clear();

            foreach (var user in _viewModel.Users) {
                _projectService.Users.Add(new XmlUser(user));
            }

            foreach (var userGroup in _viewModel.UserGroups) {
                _projectService.UserGroups.Add(new XmlUserGroup(userGroup));
            }

            // Runs after both collections have been replaced, so it works from the new users and
            // groups.
            _projectService.UpdateCurrentUserPrivileges();
            _viewModel.ResetIsDirty();

            // Notify the project has changed.
            _messenger.Send(new ProjectDirtyMessage());
        }

        #region Error Validation

        private bool IsValid() {
            _errors.Clear();

            // The order of the checks decides which message the user sees. Example: with both a
            // blank user name and a duplicated group name, the list is [blank user, duplicate
            // group], so "User names must not be empty." is shown.
            CheckForBlankGroupNames();
            CheckForBlankUserNames();
            CheckForDuplicatedGroupNames();
            CheckForDuplicatedUserNames();
            CheckForDuplicatedUserSsos();
            return _errors.Count == 0;
        }

        private void CheckForBlankUserNames() {
            if (_viewModel.Users.Any(u => string.IsNullOrWhiteSpace(u.UserName))) {
                _errors.Add("User names must not be empty.");
            }
        }

        private void CheckForBlankGroupNames() {
            if (_viewModel.UserGroups.Any(g => string.IsNullOrWhiteSpace(g.Name))) {
                _errors.Add("Group names must not be empty.");
            }
        }

        private void CheckForDuplicatedGroupNames() {
            CheckForDuplicate(() => _viewModel.UserGroups, g => g.Name, "Group names must be unique.");
        }

        private void CheckForDuplicatedUserNames() {
            CheckForDuplicate(() => _viewModel.Users, u => u.UserName, "User names must be unique.");
        }

        private void CheckForDuplicatedUserSsos() {
            CheckForDuplicate(() => _viewModel.Users, u => u.SingleSignOnName, "User single sign on names must be unique.");
        }

        private bool CheckForDuplicate<T>(Func<IEnumerable<T>> collection, Func<T, string> key, string error) {
            // Blank or whitespace keys are skipped, so several users with no single sign-on name
            // do not count as duplicates; blank names are reported by the separate blank checks.
            // GroupBy uses default string equality, which is case-sensitive. Example: "Ann",
            // "ann", "Ann" yields one group of two, so the check fails.
            var hasErrors = collection.Invoke().Where(o => !string.IsNullOrWhiteSpace(key.Invoke(o))).GroupBy(key).Where(g => g.Count() > 1).Any();
            if (hasErrors) {
                _errors.Add(error);
            }
            return hasErrors;
        }

        #endregion
    }
}
