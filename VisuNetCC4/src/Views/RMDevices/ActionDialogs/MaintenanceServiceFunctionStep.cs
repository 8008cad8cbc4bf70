using System;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Models;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    /// One step of a maintenance dialog: a call on the device, shown with its title, its status and,
    /// when it fails, the reason. A step fails by throwing; the exception's message is shown.
    /// </summary>
    public class MaintenanceServiceFunctionStep : BindableBase
    {
        private readonly Func<ILanroLin4MaintenanceServiceClient, XmlRMDevice, Task> _function;
        private ActionStepStatus _status;
        private string _message;

        public MaintenanceServiceFunctionStep(string title, Func<ILanroLin4MaintenanceServiceClient, XmlRMDevice, Task> function)
        {
            Title = title;
            _function = function;
        }

        public string Title { get; }

        public ActionStepStatus Status
        {
            get => _status;
            private set => SetProperty(ref _status, value);
        }

        public string Message
        {
            get => _message;
            private set => SetProperty(ref _message, value);
        }

        /// <summary>
        /// Runs the step and reports whether it succeeded; it does not throw.
        /// </summary>
        public async Task<bool> Execute(ILanroLin4MaintenanceServiceClient channel, XmlRMDevice rmDevice)
        {
            Status = ActionStepStatus.Running;
            try
            {
                await _function(channel, rmDevice);
                Status = ActionStepStatus.Succeeded;
                return true;
            }
            catch (Exception ex)
            {
                Log.Warn(this, $"{Title} failed on {rmDevice.HostName}", ex);
                Fail(ex.Message);
                return false;
            }
        }

        internal void Fail(string message)
        {
            Message = message;
            Status = ActionStepStatus.Failed;
        }
    }
}
