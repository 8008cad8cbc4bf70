/*
 * Edits the host name, port and display name of a device. A flag ties the display name to the host
 * name, and both setters raise the derived name's change notification so bound fields stay in
 * sync.
 */
using System.Net.Sockets;
using System.Windows.Controls;
using DevExpress.Mvvm;

#pragma warning disable SA1600 // Elements should be documented

namespace VisuNetCC4.Dialogs
{
    /// <summary>
    /// Interaction logic for ChangeHostNameDialogView.xaml
    /// </summary>
    public partial class ChangeHostNameDialogView : UserControl
    {
        public ChangeHostNameDialogView()
        {
            this.InitializeComponent();
        }
    }

    internal class ChangeHostNameViewModel : ViewModelBase
    {
        public ChangeHostNameViewModel(string deviceName, string hostName, int port)
        {
            this.NewDeviceName = deviceName;
            this.NewHostName = hostName;
            this.NewPort = port;
            // The flag is set after the stored device name. The original name therefore reappears
            // if the user later unticks the option.
            this.UseHostNameAsName = true;
        }

        public string NewHostName
        {
            get { return this.GetProperty(() => this.NewHostName); }
            set
            {
                this.SetProperty(() => this.NewHostName, value);
                // NewDeviceName can be derived from the host name, so the view is told to re-read
                // it whenever the host name changes.
                this.RaisePropertyChanged("NewDeviceName");
            }
        }

        public decimal NewPort
        {
            get { return this.GetProperty(() => this.NewPort); }
                set { this.SetProperty(() => this.NewPort, value); }
        }

        public bool UseHostNameAsName
        {
            get { return this.GetProperty(() => this.UseHostNameAsName); }
            set
            {
                this.SetProperty(() => this.UseHostNameAsName, value);
                // Toggling the flag switches NewDeviceName between the host name and the stored
                // name, so its binding must refresh too.
                this.RaisePropertyChanged("NewDeviceName");
            }
        }

        public string NewDeviceName
        {
            get
            {
                // For example, with deviceName "rm1" and hostName "host-a", this returns "host-a"
                // while the flag is on and "rm1" once it is off. Text written to the setter while
                // the flag is on is stored but not shown until the flag is cleared.
                return this.UseHostNameAsName ?
                    this.NewHostName :
                        this.GetProperty(() => this.NewDeviceName);
            }
            set { this.SetProperty(() => this.NewDeviceName, value); }
        }
    }
}
