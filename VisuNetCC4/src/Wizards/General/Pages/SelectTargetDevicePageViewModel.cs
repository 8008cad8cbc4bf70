using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.Wizards.General.Pages
{
    /// <summary>
    /// Lets the user choose, among the devices the wizard was started with, those the action runs
    /// on; the choice goes to the action model when the user goes on.
    /// </summary>
    public class SelectTargetDevicePageViewModel : PageViewModelBase, ISupportWizardNextCommand
    {
        public ObservableCollection<RMDeviceDiskManagementItem> Devices { get; } = new ObservableCollection<RMDeviceDiskManagementItem>();

        /// <summary>
        /// The rows selected in the view's grid.
        /// </summary>
        public ObservableCollection<RMDeviceDiskManagementItem> SelectedDevices { get; } = new ObservableCollection<RMDeviceDiskManagementItem>();

        public SelectTargetDevicePageViewModel()
        {
            this.SelectedDevices.CollectionChanged += (sender, e) => this.RaisePropertyChanged(nameof(this.CanGoForward));
        }

        public override void OnLoaded()
        {
            if (IsInDesignMode)
            {
                return;
            }

            this.Devices.Clear();
            this.Parent.OriginalTargetDevices.ForEach(device => this.Devices.Add(new RMDeviceDiskManagementItem(device)));
        }

        public override void OnInternalNext(object sender, System.EventArgs eventArgs)
        {
            var devices = this.Parent.ActionModel.Devices;
            devices.Clear();
            devices.AddRange(this.SelectedDevices.Select(item => item.ReferencedDevice));
        }

        public bool CanGoForward => this.SelectedDevices.Count > 0;

        public void OnGoForward(CancelEventArgs e)
        {
        }
    }
}
