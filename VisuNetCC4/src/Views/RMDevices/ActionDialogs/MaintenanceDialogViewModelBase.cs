using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Wizards.General.Models;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    /// A dialog that runs its steps in order, once its view has loaded, on one maintenance channel
    /// of the device. The first step that fails ends the run: the steps after it stay Waiting and
    /// OperationFailed is set. The dialog cannot be closed while the steps run.
    /// </summary>
    [POCOViewModel]
    public abstract class MaintenanceDialogViewModelBase : ViewModelBase
    {
        private bool _started;

        protected MaintenanceDialogViewModelBase(XmlRMDevice rmDevice, RmDeviceService rmDeviceService, IDialogService dialogService)
            : this()
        {
            RmDevice = rmDevice;
            RmDeviceService = rmDeviceService;
            DialogService = dialogService;
        }

        protected MaintenanceDialogViewModelBase()
        {
            CloseWindowCommand = new DelegateCommand<CancelEventArgs>(CloseWindow, CanCloseWindow);
        }

        public ObservableCollection<MaintenanceServiceFunctionStep> MaintenanceServiceSteps { get; } = new ObservableCollection<MaintenanceServiceFunctionStep>();

        public virtual bool IsRunning { get; protected set; }

        public virtual bool OperationFailed { get; protected set; }

        public DelegateCommand<CancelEventArgs> CloseWindowCommand { get; }

        protected XmlRMDevice RmDevice { get; }

        protected RmDeviceService RmDeviceService { get; }

        protected IDialogService DialogService { get; }

        /// <summary>
        /// Runs the steps the first time the view loads.
        /// </summary>
        public async Task OnViewLoaded()
        {
            if (_started)
            {
                return;
            }

            _started = true;
            IsRunning = true;
            try
            {
                await RunAsync();
            }
            finally
            {
                IsRunning = false;
            }
        }

        /// <summary>
        /// Opens the maintenance channel and runs the steps on it. When the channel cannot be
        /// opened or fails, the first step that has not succeeded shows why, unless a step has
        /// already failed.
        /// </summary>
        protected virtual async Task RunAsync()
        {
            try
            {
                var metadata = await RmDeviceService.GetMetadataAsync();
                if (metadata == null)
                {
                    Fail(Strings.MaintenanceDialog_DeviceNotReachable);
                    return;
                }

                await RmDeviceService.UsingMaintenanceServiceClient(metadata, RmDevice, (channel, context, rmDevice) => RunStepsAsync(channel));
            }
            catch (Exception ex)
            {
                Log.Warn(this, "The maintenance channel of " + RmDevice.HostName + " failed", ex);
                Fail(ex.Message);
            }
        }

        internal async Task RunStepsAsync(ILanroLin4MaintenanceServiceClient channel)
        {
            foreach (var step in MaintenanceServiceSteps)
            {
                if (!await step.Execute(channel, RmDevice))
                {
                    OperationFailed = true;
                    return;
                }
            }
        }

        protected void OnIsRunningChanged()
        {
            CloseWindowCommand.RaiseCanExecuteChanged();
        }

        private void Fail(string message)
        {
            if (OperationFailed)
            {
                return;
            }

            var step = MaintenanceServiceSteps.FirstOrDefault(x => x.Status != ActionStepStatus.Succeeded);
            if (step != null)
            {
                step.Fail(message);
                OperationFailed = true;
            }
        }

        private void CloseWindow(CancelEventArgs e)
        {
            if (e != null)
            {
                e.Cancel = IsRunning;
            }
        }

        private bool CanCloseWindow(CancelEventArgs e)
        {
            return !IsRunning;
        }
    }
}
