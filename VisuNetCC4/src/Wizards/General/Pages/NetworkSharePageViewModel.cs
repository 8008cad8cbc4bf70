using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;

namespace VisuNetCC4.Wizards.General.Pages
{
    /// <summary>
    /// The network share of an image wizard and the credentials the devices use for it. The page
    /// lets the user go on once this program could connect to the share with them; they then go
    /// to every device's autorun script.
    /// </summary>
    public class NetworkSharePageViewModel : PageViewModelBase, ISupportWizardNextCommand
    {
        private string networkSharePath;
        private string networkShareUser;
        private string networkSharePassword;
        private string errorMessage;

        /// <summary>
        /// A UNC path (\\server\share): the devices map the share themselves.
        /// </summary>
        public string NetworkSharePath
        {
            get => this.networkSharePath;
            set => this.SetProperty(ref this.networkSharePath, value);
        }

        public string NetworkShareUser
        {
            get => this.networkShareUser;
            set => this.SetProperty(ref this.networkShareUser, value);
        }

        public string NetworkSharePassword
        {
            get => this.networkSharePassword;
            set => this.SetProperty(ref this.networkSharePassword, value);
        }

        public string ErrorMessage
        {
            get => this.errorMessage;
            private set => this.SetProperty(ref this.errorMessage, value);
        }

        private IAutoRunScriptWizardViewModel Wizard => (IAutoRunScriptWizardViewModel)this.Parent;

        /// <summary>
        /// Shows the share and user of the scripts, or the user last entered; the password is
        /// entered again.
        /// </summary>
        public override void OnLoaded()
        {
            if (IsInDesignMode)
            {
                return;
            }

            var shareParameters = this.Wizard.AutoRunScripts.First().AutoRunScript.NetworkShareParameters;
            this.NetworkSharePath = shareParameters.Path;
            this.NetworkShareUser = string.IsNullOrEmpty(shareParameters.Username) ? this.Wizard.LatestNetworkShareUser : shareParameters.Username;
        }

        public bool CanGoForward => this.NetworkSharePath?.StartsWith(@"\\") == true
            && !string.IsNullOrWhiteSpace(this.NetworkShareUser)
            && !string.IsNullOrEmpty(this.NetworkSharePassword);

        public void OnGoForward(CancelEventArgs e)
        {
            if (!IoC.Instance.Get<INetworkShareService>().ConnectToNetworkShare(this.NetworkShareUser, this.NetworkSharePassword, this.NetworkSharePath))
            {
                Log.Warn(this, $"Could not connect to {this.NetworkSharePath} with the username {this.NetworkShareUser}");
                this.ErrorMessage = $"Could not connect to {this.NetworkSharePath} as {this.NetworkShareUser}.";
                e.Cancel = true;
                return;
            }

            this.ErrorMessage = string.Empty;
        }

        public override void OnInternalNext(object sender, System.EventArgs eventArgs)
        {
            foreach (var autoRunScript in this.Wizard.AutoRunScripts)
            {
                autoRunScript.AutoRunScript.NetworkShareParameters.Path = this.NetworkSharePath;
                autoRunScript.AutoRunScript.NetworkShareParameters.Username = this.NetworkShareUser;
                autoRunScript.NetworkSharePasswordPlainText = this.NetworkSharePassword;
            }

            this.Wizard.LatestNetworkShareUser = this.NetworkShareUser;
        }
    }
}
