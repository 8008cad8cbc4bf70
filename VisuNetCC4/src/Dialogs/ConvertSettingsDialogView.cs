/*
 * Prepares the settings-conversion dialog shown when a device's stored service version differs
 * from its running one. It takes the license keys from offline data and asks
 * ServiceVersionConverter for the change log between the two versions. It flags a change of major
 * version between 1 and 2, which clears the carried-over licenses. The add-license command edits
 * the same Licenses collection the view shows.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm;
using VisuNetCC4.Commands.RMDevice;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Models.ServiceVersioning;

#pragma warning disable SA1600 // Elements should be documented

namespace VisuNetCC4.Dialogs
{
    /// <summary>
    /// Interaction logic for ConvertSettingsDialogView.xaml
    /// </summary>
    public partial class ConvertSettingsDialogView : UserControl
    {
        public ConvertSettingsDialogView()
        {
            this.InitializeComponent();
        }
    }

    internal class ConvertSettingsDialogViewModel : ViewModelBase
    {
        private readonly DelegateCommand openAddLicenseCommand;
        public List<string> ChangeLog { get; }

        public bool IsChangeLogNotEmpty { get; }

        public ObservableCollection<string> Licenses { get; set; } = new ObservableCollection<string>();

        public ICommand OpenAddLicenseCommand
        {
            get
            {
                return this.openAddLicenseCommand;
            }
        }

        public XmlRMDevice RMDevice { get; set; }

        public string ShellVersion { get; } = string.Empty;

        public bool Shell4ToShell5 { get; }

        public ConvertSettingsDialogViewModel(XmlRMDevice rmDevice)
        {
            if (rmDevice == null)
            {
                // With no device, the constructor stops here. ChangeLog, RMDevice and the command
                // keep their defaults, and ShellVersion stays empty.
                Log.Error(this, "Device Data are null.");
                return;
            }

            this.ChangeLog = new List<string>();

            this.RMDevice = rmDevice;
            this.Licenses = new ObservableCollection<string>(this.RMDevice.OfflineData.ShellInformationData.LicenseKeys);

            // The System.Version constructor throws if either version string is null or not a
            // valid version. For example, "1.4.0" offline and "2.0.1" online give majors 1 and 2,
            // which sets the flag.
            if (new System.Version(this.RMDevice.OfflineData.LastServiceVersion).Major == 1 && new System.Version(this.RMDevice.OnlineData.CurrentServiceVersion).Major == 2)
            {
                this.Shell4ToShell5 = true;
            }

            // The reverse direction, major 2 back to major 1, is flagged the same way.
            if (new System.Version(this.RMDevice.OfflineData.LastServiceVersion).Major == 2 && new System.Version(this.RMDevice.OnlineData.CurrentServiceVersion).Major == 1)
            {
                this.Shell4ToShell5 = true;
            }

            if (this.Shell4ToShell5)
            {
                // When the major version changes, the offline license keys are not carried over
                // and the user starts with an empty list.
                this.Licenses = new ObservableCollection<string>();
            }

            this.ChangeLog = IoC.Instance.Get<ServiceVersionConverter>().GetChangeLog(this.RMDevice.OfflineData.LastServiceVersion, this.RMDevice.OnlineData.CurrentServiceVersion);
            if (this.ChangeLog.Count > 0)
            {
                // This is computed once here. It is a plain getter with no change notification, so
                // the view reads it only at binding time.
                this.IsChangeLogNotEmpty = true;
            }

            this.ShellVersion = this.RMDevice.OnlineData.CurrentShellVersion;
            this.openAddLicenseCommand = new DelegateCommand(this.AddLicenseExecute);
        }

        private void AddLicenseExecute()
        {
            // Receives the live Licenses collection, so keys added by the command appear in the
            // bound list.
            new AddLicenseCommand(this.Licenses, this.ShellVersion).Execute();
        }
    }
}
