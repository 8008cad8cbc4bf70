using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Interfaces;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Views.RMDevices.ActionDialogs;
using VisuNetCC4.Wizards.General.Models;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Wizards.General.Tasks
{
    /// <summary>
    /// One action on one device: its steps run in order on one maintenance channel of the device,
    /// in maintenance mode when the action needs it. The first step that fails ends the task: the
    /// steps after it stay Waiting and the task is Failed. What the steps report is the task's
    /// message, one line each.
    /// </summary>
    internal class ActionTask : BindableBase, IActionTask
    {
        private readonly XmlRMDevice rmDevice;
        private readonly bool forceMaintenanceMode;
        private readonly List<string> messages = new List<string>();
        private string startTime = string.Empty;
        private double progress;
        private ActionTaskStatus actionTaskStatus = ActionTaskStatus.Queued;
        private string message = string.Empty;
        private IActionStep currentStep;

        public ActionTask(XmlRMDevice rmDevice, string actionType, bool forceMaintenanceMode, IEnumerable<IActionStep> steps)
        {
            this.rmDevice = rmDevice;
            this.forceMaintenanceMode = forceMaintenanceMode;
            ActionType = actionType;
            Steps = new ObservableCollection<IActionStep>(steps);
        }

        public string StartTime
        {
            get => startTime;
            private set => SetProperty(ref startTime, value);
        }

        public string ActionType { get; set; }

        public string HostName => rmDevice.HostName;

        public string Name => rmDevice.Name;

        /// <summary>
        /// The share of the steps done, 0 to 100.
        /// </summary>
        public double Progress
        {
            get => progress;
            private set => SetProperty(ref progress, value);
        }

        public ActionTaskStatus ActionTaskStatus
        {
            get => actionTaskStatus;
            private set => SetProperty(ref actionTaskStatus, value);
        }

        public string Message
        {
            get => message;
            private set => SetProperty(ref message, value);
        }

        public IActionStep CurrentStep
        {
            get => currentStep;
            private set => SetProperty(ref currentStep, value);
        }

        public ObservableCollection<IActionStep> Steps { get; set; }

        /// <summary>
        /// Opens the maintenance channel and runs the steps on it. A device that cannot be reached
        /// or a channel that fails makes the task Failed with the reason as its last message.
        /// </summary>
        public async Task Execute(CancellationToken cancelToken)
        {
            StartTime = DateTime.Now.ToString(CultureInfo.CurrentCulture);
            ActionTaskStatus = ActionTaskStatus.Initializing;
            try
            {
                var rmDeviceService = IoC.Instance.Get<RmDeviceServiceLocator>().GetInstance(rmDevice);
                var metadata = await rmDeviceService.GetMetadataAsync();
                if (metadata == null)
                {
                    Fail(Strings.MaintenanceDialog_DeviceNotReachable);
                    return;
                }

                await rmDeviceService.UsingMaintenanceServiceClient(metadata, rmDevice, (channel, context, device) => RunStepsAsync(channel, context, cancelToken));
            }
            catch (Exception ex)
            {
                Log.Warn(this, ActionType + " on " + rmDevice.HostName + " failed", ex);
                Fail(ex.Message);
            }
        }

        internal async Task RunStepsAsync(ILanroLin4MaintenanceServiceClient channel, InstanceContext context, CancellationToken cancelToken)
        {
            if (forceMaintenanceMode)
            {
                ActionTaskStatus = ActionTaskStatus.WaitingForMaintenanceMode;
                var enter = new EnterMaintenanceModeStep();
                if (!await enter.Execute(channel, rmDevice))
                {
                    Fail(enter.Message);
                    return;
                }
            }

            ActionTaskStatus = ActionTaskStatus.Running;
            try
            {
                for (int i = 0; i < Steps.Count; i++)
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        ActionTaskStatus = ActionTaskStatus.Canceled;
                        return;
                    }

                    var step = Steps[i];
                    CurrentStep = step;
                    step.MessageCallback = AddMessage;
                    try
                    {
                        await ExecuteStep(step, channel, context, rmDevice);
                    }
                    catch (Exception ex)
                    {
                        // The step is Failed already; its exception is the reason.
                        AddMessage(step.Title + ": " + ex.Message);
                    }

                    Progress = 100.0 * (i + 1) / Steps.Count;
                    if (step.Status == ActionStepStatus.Failed)
                    {
                        ActionTaskStatus = ActionTaskStatus.Failed;
                        return;
                    }
                }

                ActionTaskStatus = ActionTaskStatus.Succeeded;
            }
            finally
            {
                if (forceMaintenanceMode)
                {
                    // A device that restarts after its last step may not answer; that is logged by
                    // the step and does not change the result.
                    await new LeaveMaintenanceModeStep().Execute(channel, rmDevice);
                }
            }
        }

        /// <summary>
        /// Runs one step on the channel; the factory-reset task hands its steps the device's
        /// autorun script as well.
        /// </summary>
        protected virtual Task ExecuteStep(IActionStep step, ILanroLin4MaintenanceServiceClient channel, InstanceContext context, XmlRMDevice device)
        {
            return ((ActionStep)step).Execute(channel, context, device);
        }

        /// <summary>
        /// Steps may report from another thread (the firmware update's callback), so the lines are
        /// added under a lock.
        /// </summary>
        private void AddMessage(string text)
        {
            lock (messages)
            {
                messages.Add(text);
                Message = string.Join(Environment.NewLine, messages);
            }
        }

        private void Fail(string reason)
        {
            AddMessage(reason);
            ActionTaskStatus = ActionTaskStatus.Failed;
        }
    }
}
