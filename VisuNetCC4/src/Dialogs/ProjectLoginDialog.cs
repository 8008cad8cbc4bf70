/*
 * Backs the project login dialog. It offers either a user name and password or a single sign-on
 * value, plus a file path and a list of known user names. UseUserNameAndPassword is always the
 * inverse of UseSingleSignOn, and the view is told to refresh it whenever the sign-on choice
 * changes.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using VisuNetCC4.Models;

#pragma warning disable SA1600 // Elements should be documented

namespace VisuNetCC4.Dialogs
{
    /// <summary>
    /// Interaction logic for ProjectLoginDialog.xaml
    /// </summary>
    public partial class ProjectLoginDialog : UserControl
    {
        public ProjectLoginDialog()
        {
            this.InitializeComponent();
        }
    }

    internal class ProjectLoginViewModel : ViewModelBase
    {
        private string _userName;

        public string UserName
        {
            get
            {
                return _userName;
            }

            set
            {
                SetProperty(ref _userName, value, () => UserName);
            }
        }

        private string _password;

        public string Password
        {
            get
            {
                return _password;
            }

            set
            {
                SetProperty(ref _password, value, () => Password);
            }
        }

        private string _singleSignOn;

        public string SingleSignOn
        {
            get
            {
                return _singleSignOn;
            }

            set
            {
                SetProperty(ref _singleSignOn, value, () => SingleSignOn);
            }
        }

        private string _filePath;

        public string FilePath
        {
            get
            {
                return _filePath;
            }

            set
            {
                SetProperty(ref _filePath, value, () => FilePath);
            }
        }

        private bool _useSingleSignOn;

        public bool UseSingleSignOn
        {
            get
            {
                return _useSingleSignOn;
            }

            set
            {
                SetProperty(ref _useSingleSignOn, value, () => UseSingleSignOn);
                // The derived property has no storage of its own, so its notification must be
                // raised here for bound controls to enable or disable.
                RaisePropertyChanged(() => this.UseUserNameAndPassword);
            }
        }

        public bool UseUserNameAndPassword
        {
            get
            {
                return !UseSingleSignOn;
            }
        }

        public ProjectLoginViewModel()
        {
            // Only this constructor sets the mode. The one taking users leaves it at the field
            // default, which is also false.
            UseSingleSignOn = false;
        }

        private bool _showSso;

        public bool ShowSso
        {
            get
            {
                return _showSso;
            }

            set
            {
                SetProperty(ref _showSso, value, () => ShowSso);
            }
        }

        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public IEnumerable<string> AvailableUserNames { get; }

        public ProjectLoginViewModel(IEnumerable<XmlUser> availableUsers)
        {
            // Names are copied into a list once, so later changes to the source collection are not
            // reflected. A null argument makes Select throw.
            this.AvailableUserNames = availableUsers.Select(u => u.UserName).ToList();
        }
    }
}
