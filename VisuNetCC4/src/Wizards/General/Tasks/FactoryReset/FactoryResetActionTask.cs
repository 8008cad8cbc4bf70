/*
 * Runs a device's factory-reset steps as one action task, handing every step the same autorun
 * script wrapper, which also supplies the device.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using VisuNetCC4.Interfaces;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Models.FactoryReset;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Wizards.General.Tasks.FactoryReset
{
    /// <summary>
    /// An image action on one device: its factory-reset steps run with the device's autorun script.
    /// </summary>
    internal class FactoryResetActionTask : ActionTask
    {
        private readonly AutoRunScriptWrapper autoRunScriptWrapper;

        /// <summary>
        /// The device comes from the wrapper's ReferenceDevice, so a null wrapper throws before the
        /// base constructor runs.
        /// </summary>
        public FactoryResetActionTask(AutoRunScriptWrapper autoRunScriptWrapper, string actionType, IEnumerable<FactoryResetActionStep> steps)
            : base(autoRunScriptWrapper.ReferenceDevice, actionType, false, steps)
        {
            this.autoRunScriptWrapper = autoRunScriptWrapper;
        }

        protected override Task ExecuteStep(IActionStep step, ILanroLin4MaintenanceServiceClient channel, InstanceContext context, XmlRMDevice device)
        {
            // The cast needs each step to be a FactoryResetActionStep, and the constructor accepts
            // only steps of that type.
            return ((FactoryResetActionStep)step).Execute(channel, context, device, this.autoRunScriptWrapper);
        }
    }
}
