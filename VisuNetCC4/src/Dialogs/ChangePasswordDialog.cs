/*
 * Holds two password entries for a change-password dialog. It reports whether they match, and
 * whether the first is valid. Each setter raises the dependent flags so the view re-evaluates
 * them.
 */
using System.Windows.Controls;
using DevExpress.Mvvm;

#pragma warning disable SA1600 // Elements should be documented

namespace VisuNetCC4.Dialogs
{
    /// <summary>
    /// Interaction logic for ChangePasswordDialog.xaml
    /// </summary>
    public partial class ChangePasswordDialog : UserControl
    {
        public ChangePasswordDialog()
        {
            this.InitializeComponent();
        }
    }

    internal class ChangePasswordDialogViewModel : ViewModelBase
    {
        private string password;
        private string password2;

        public string Password
        {
            get
            {
                return this.password;
            }

            set
            {
                // Unchanged values return early, so no change notifications are raised for them.
                if (value != this.password)
                {
                    this.SetProperty(ref this.password, value, () => this.Password);
                    // PasswordValid depends only on the first entry, while PasswordsMatch depends
                    // on both. That is why only this setter raises both flags.
                    this.RaisePropertyChanged(() => this.PasswordValid);
                    this.RaisePropertyChanged(() => this.PasswordsMatch);
                }
            }
        }

        public string Password2
        {
            get
            {
                return this.password2;
            }

            set
            {
                if (value != this.password2)
                {
                    this.SetProperty(ref this.password2, value, () => this.Password2);
                    this.RaisePropertyChanged(() => this.PasswordsMatch);
                }
            }
        }

        public bool PasswordValid
        {
            get
            {
                // Returns true for any input, so PasswordsMatch is the only check here that tells
                // entries apart.
                return true;
            }
        }

        public bool PasswordsMatch
        {
            get
            {
                // This is an ordinal string comparison. Two null fields count as equal, so an
                // untouched dialog starts out reporting a match.
                return this.password == this.password2;
            }
        }

        public ChangePasswordDialogViewModel()
        {
        }
    }
}
