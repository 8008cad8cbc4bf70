/*
 * Holds what the user types into the change-password dialog and works out whether it is
 * acceptable. After storing its value, each of the three text properties re-raises notifications
 * for every computed property, so bindings and the owning OK command re-evaluate. HasErrors
 * combines the checks: the current password must verify when the user already has one, and both
 * new entries must be equal.
 */
using DevExpress.Mvvm;
using VisuNetCC4.Models;

namespace VisuNetCC4.Views.UserManagement {
    internal class ChangeOwnPasswordDialogViewModel : BindableBase {
        private readonly XmlUser _user;
        /// <summary>
        /// All three start empty, so the two new entries already match when the dialog opens. For a
        /// user without a password, HasErrors is then false, and pressing OK at once clears the
        /// password.
        /// </summary>
        private string _currentPassword = string.Empty;
        private string _password1 = string.Empty;
        private string _password2 = string.Empty;

        public ChangeOwnPasswordDialogViewModel(XmlUser user) {
            _user = user;
        }

        public string CurrentPassword {
            get { return _currentPassword; }
            set {
                SetProperty(ref _currentPassword, value, () => CurrentPassword);
                // The computed properties depend on all three inputs, so they are raised after
                // every setter, even when SetProperty found the value unchanged.
                RaiseComputedPropertiesChanged();
            }
        }

        public string Password1 {
            get { return _password1; }
            set {
                SetProperty(ref _password1, value, () => Password1);
                RaiseComputedPropertiesChanged();
            }
        }

        public string Password2 {
            get { return _password2; }
            set {
                SetProperty(ref _password2, value, () => Password2);
                RaiseComputedPropertiesChanged();
            }
        }

        public bool HasErrors
        {
            // Example: the user has a password and CurrentPassword verifies, but Password1 is
            // "abc" and Password2 is "abd". PasswordsMatch is then false, so HasErrors is true.
            get { return !CurrentPasswordCorrect || !PasswordValid || !PasswordsMatch; }
        }

        public bool RequiresEnteringOldPassword
        {
            get { return _user.HasPassword; }
        }

        public bool CurrentPasswordCorrect
        {
            // Short-circuits, so IsValidPassword is called only when the user actually has a
            // password.
            get { return RequiresEnteringOldPassword == false || _user.IsValidPassword(CurrentPassword); }
        }

        public bool PasswordValid
        {
            get { return true; }
        }

        public bool PasswordsMatch
        {
            get { return Password1 == Password2; }
        }

        private void RaiseComputedPropertiesChanged() {
            RaisePropertyChanged(() => RequiresEnteringOldPassword);
            RaisePropertyChanged(() => HasErrors);
            RaisePropertyChanged(() => CurrentPasswordCorrect);
            RaisePropertyChanged(() => PasswordValid);
            RaisePropertyChanged(() => PasswordsMatch);
        }
    }
}
