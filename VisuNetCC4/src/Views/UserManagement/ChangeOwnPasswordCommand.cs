/*
 * Shows a modal dialog in which the project's current user changes or clears their own password,
 * and applies the result. Execute builds a fresh view model for ProjectService.CurrentUser, then
 * creates an OK command that is enabled only while the view model reports no errors, and passes
 * the OK and Cancel buttons to the dialog service. Each view model property change re-queries that
 * OK command. On OK the password is set or cleared, and a ProjectDirtyMessage is sent.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using VisuNetCC4.Infrastructure.Messages;
using VisuNetCC4.Services;

namespace VisuNetCC4.Views.UserManagement {
    internal class ChangeOwnPasswordCommand : ICommand {
        private readonly IMessenger _messenger;
        private readonly IDialogService _dialogService;
        private readonly ProjectService _projectService;

        /// <summary>
        /// Replaced on every Execute, so each dialog starts with empty fields for whoever is
        /// CurrentUser at that moment.
        /// </summary>
        private ChangeOwnPasswordDialogViewModel _viewModel;
        private UICommand _okButton;
        private UICommand _cancelButton;
        private DelegateCommand<CancelEventArgs> _okCommand;

        /// <summary>
        /// CanExecute is constant, so handlers are discarded and the event never fires.
        /// </summary>
        public event EventHandler CanExecuteChanged {
            add { }
            remove { }
        }

        public ChangeOwnPasswordCommand(IMessenger messenger, IDialogService dialogService, ProjectService projectService) {
            _messenger = messenger;
            _dialogService = dialogService;
            _projectService = projectService;
            if (messenger == null) {
                throw new ArgumentNullException("messenger");
            }
            if (dialogService == null) {
                throw new ArgumentNullException("dialogService");
            }
            if (_projectService == null) {
                throw new ArgumentNullException("_projectService");
            }
        }

        public bool CanExecute(object parameter) {
            return true;
        }

        public void Execute(object parameter) {
            // MakeViewModel must run first because the OK command's can-execute reads _viewModel.
            // The handler added there reads _okCommand only later, when edits in the shown dialog
            // raise PropertyChanged.
            MakeViewModel();
            ShowDialogAndChangePassword();
        }

        private void MakeViewModel() {
            _viewModel = new ChangeOwnPasswordDialogViewModel(_projectService.CurrentUser);
            _viewModel.PropertyChanged += (_, __) => { _okCommand.RaiseCanExecuteChanged(); };
        }

        private void ShowDialogAndChangePassword() {
            _okCommand = new DelegateCommand<CancelEventArgs>(OnOkay, _ => !_viewModel.HasErrors);
            _okButton = new UICommand {
                Caption = Properties.Strings.DialogButton_Okay,
                IsDefault = true,
                Command = _okCommand,
                IsCancel = false,
                Id = MessageBoxResult.OK
            };
            _cancelButton = new UICommand {
                Caption = Properties.Strings.DialogButton_Cancel,
                IsDefault = false,
                IsCancel = true,
                Id = MessageBoxResult.Cancel
            };
            _dialogService.ShowDialog(new[] { _okButton, _cancelButton }, "Change Password", typeof (ChangeOwnPasswordDialog).Name, _viewModel);
        }

        private void OnOkay(CancelEventArgs e) {
            // Apply user's new password.
            if (_viewModel.Password1 == string.Empty) {
                _projectService.CurrentUser.ClearPassword();
            }
            else {
                _projectService.CurrentUser.SetPassword(_viewModel.Password1);
            }
            // Notify the project has changed.
            _messenger.Send(new ProjectDirtyMessage());
        }
    }
}
