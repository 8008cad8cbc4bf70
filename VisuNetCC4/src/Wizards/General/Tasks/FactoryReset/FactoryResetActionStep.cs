/*
 * Base class for factory-reset steps. Execute marks the step Running, awaits the subclass's
 * OnExecute and maps its boolean to Succeeded or Failed. Each change to Status raises
 * PropertyChanged. An exception also marks the step Failed, and it still reaches the caller.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.Threading.Tasks;
using VisuNetCC4.Interfaces;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Models.FactoryReset;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Wizards.General.Tasks.FactoryReset
{
    internal abstract class FactoryResetActionStep : IActionStep
    {
        /// <summary>
        /// Backing field for Status; it is written only through the property setter, so every
        /// change raises the event.
        /// </summary>
        private ActionStepStatus _status;
        public abstract string Title { get; }
        public abstract Action<string> MessageCallback { get; set; }
        protected abstract Task<bool> OnExecute(ILanroLin4MaintenanceServiceClient channel, InstanceContext context, XmlRMDevice rmDevice, AutoRunScriptWrapper autoRunScriptWrapper);
        public event PropertyChangedEventHandler PropertyChanged;
        protected FactoryResetActionStep()
        {
            // No handler can be subscribed yet, so no event fires for this initial Waiting value.
            Status = ActionStepStatus.Waiting;
        }
        public ActionStepStatus Status
        {
            get
            {
                return _status;
            }

            set
            {
                _status = value;
                // Raised on every assignment, even when the value does not change.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status)));
            }
        }
        public async Task Execute(ILanroLin4MaintenanceServiceClient channel, InstanceContext context, XmlRMDevice rmDevice, AutoRunScriptWrapper autoRunScriptWrapper)
        {
            Status = ActionStepStatus.Running;
            try
            {
                var result = await OnExecute(channel, context, rmDevice, autoRunScriptWrapper);
                Status = result ? ActionStepStatus.Succeeded : ActionStepStatus.Failed;
            }
            catch (Exception ex)
            {
                Infrastructure.Log.Debug(this, string.Empty, ex);
                Status = ActionStepStatus.Failed;
                // The exception is rethrown after Failed is set, so a throwing step is both marked
                // and propagated, while a false result only marks it.
                throw;
            }
        }
    }
}
