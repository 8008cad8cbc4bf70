/*
 * Runs the project login dialog and picks the matching user from the given user list.
 * ShowDialogAndChangeUsers passes the project's users and path to ShowLoginDialog and hands a
 * successful login to the project service. ShowLoginDialog fills the view model from the last user
 * name and the current single sign-on name. Its OK command calls FindUser and keeps the dialog
 * open with an error message while no user matches. The logged-in user leaves the command's
 * handler through a captured local and is returned only when the dialog closed through OK.
 */
namespace VisuNetCC4.Commands
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using DevExpress.Mvvm;
    using VisuNetCC4.Dialogs;
    using VisuNetCC4.Infrastructure.Interfaces;
    using VisuNetCC4.Models;
    using VisuNetCC4.Properties;
    using VisuNetCC4.Services;

    /// <summary>
    /// Logs a user in through the project login dialog, with a password or by single sign-on.
    /// </summary>
    public class ChangeUserCommand
    {
        private readonly IDialogService _dialogService;
        private readonly IMessageBoxService _messageBoxService;
        private readonly ProjectService _projectService;
        private readonly ISingleSignOnService _singleSignOnService;
        private readonly ILastProjectService _lastProjectService;

        public ChangeUserCommand(IDialogService dialogService, IMessageBoxService messageBoxService, ProjectService projectService, ISingleSignOnService singleSignOnService, ILastProjectService lastProjectService)
        {
            _dialogService = dialogService;
            _messageBoxService = messageBoxService;
            _projectService = projectService;
            _singleSignOnService = singleSignOnService;
            _lastProjectService = lastProjectService;
        }

        public void ShowDialogAndChangeUsers()
        {
            // A cancelled dialog returns null, so the current user stays unchanged.
            var user = ShowLoginDialog(_projectService.Users, _projectService.ProjectPath);
            if (user != null)
            {
                _projectService.ChangeCurrentUser(user);
            }
        }

        /// <summary>
        /// Returns the user who logged in, or null when the dialog was cancelled.
        /// </summary>
        public XmlUser ShowLoginDialog(IList<XmlUser> users, string filePath)
        {
            var lastUserName = _lastProjectService.GetLastUserName();
            // The last user name is used only if it is still in the list; otherwise the first
            // user's name is used, or null for an empty list. The single sign-on option is offered
            // only when some user uses it.
            var vm = new ProjectLoginViewModel(users)
            {
                FilePath = filePath,
                UserName = users.Any(u => u.UserName == lastUserName) ? lastUserName : users.FirstOrDefault()?.UserName,
                SingleSignOn = _singleSignOnService.GetCurrentSingleSignOnName(),
                ShowSso = users.Any(u => u.IsUsingSingleSignOn)
            };

            // Assigned by the OK command's handler and read once ShowDialog has returned.
            XmlUser loggedIn = null;
            var okCommand = new UICommand
            {
                Caption = Strings.DialogButton_Okay,
                IsDefault = true,
                Command = new DelegateCommand<CancelEventArgs>(e =>
                {
                    loggedIn = FindUser(users, vm);
                    if (loggedIn == null)
                    {
                        // Cancelling the closing keeps the dialog open so the user can try again;
                        // loggedIn stays null meanwhile.
                        e.Cancel = true;
                        _messageBoxService.ShowMessage(Strings.ProjectLogin_Failed, Strings.ProjectLogin_Title, MessageButton.OK, MessageIcon.Error);
                    }
                })
            };
            var cancelCommand = new UICommand { Caption = Strings.DialogButton_Cancel, IsCancel = true };

            var result = _dialogService.ShowDialog(new[] { okCommand, cancelCommand }, Strings.ProjectLogin_Title, nameof(ProjectLoginDialog), vm);
            // Only the OK command returns the user; Cancel or any other result gives null.
            return result == okCommand ? loggedIn : null;
        }

        private static XmlUser FindUser(IEnumerable<XmlUser> users, ProjectLoginViewModel vm)
        {
            // With single sign-on the names are compared ignoring case and no password is checked;
            // the first matching user wins.
            if (vm.UseSingleSignOn)
            {
                return users.FirstOrDefault(u => u.IsUsingSingleSignOn && string.Equals(u.SingleSignOnName, vm.SingleSignOn, StringComparison.OrdinalIgnoreCase));
            }

            // A user without a password matches on the exact, case-sensitive user name alone. A
            // null password is checked as an empty string.
            return users.FirstOrDefault(u => u.UserName == vm.UserName && (!u.HasPassword || u.IsValidPassword(vm.Password ?? string.Empty)));
        }
    }
}
