using System;
using System.Collections.Generic;
using System.Linq;
using LanroLin.FactoryReset.Shared.Models.AutoRunScript;
using VisuNetCC4.Interfaces;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Tasks;
using VisuNetCC4.Wizards.General.Tasks.FactoryReset;

namespace VisuNetCC4.Wizards.General.Models.FactoryReset
{
    /// <summary>
    /// An image action (apply or capture): one autorun script per device, which the wizard's pages
    /// fill in, and one task per device that sends the device its script. The device restarts
    /// right away, so no maintenance mode is entered.
    /// </summary>
    public class FactoryResetActionModel : ActionModelBase
    {
        public FactoryResetActionModel(List<XmlRMDevice> devices, AutoRunType autoRunType, string actionType)
            : base(devices, actionType)
        {
            this.AutoRunScripts = this.Devices.Select(device => new AutoRunScriptWrapper(device, autoRunType)).ToList();
        }

        public List<AutoRunScriptWrapper> AutoRunScripts { get; }

        /// <summary>
        /// The image file and the script type of each device.
        /// </summary>
        public override string Details =>
            string.Join(Environment.NewLine, this.AutoRunScripts.Select(s => $"{s.ReferenceDevice.Name}: {s.AutoRunScript.ImageFilePath} ({s.AutoRunScript.AutoRunType})"));

        internal override IActionTask CreateActionTask(XmlRMDevice rmDevice)
        {
            var autoRunScript = this.AutoRunScripts.First(s => s.ReferenceDevice == rmDevice);
            return new FactoryResetActionTask(autoRunScript, this.ActionType, new[] { new ExecuteAutoRunScriptStep(this.ActionType) });
        }

        /// <summary>
        /// The factory-reset steps take the device's script, so CreateActionTask makes them.
        /// </summary>
        internal override IEnumerable<ActionStep> CreateSteps(XmlRMDevice rmDevice)
        {
            return Enumerable.Empty<ActionStep>();
        }
    }
}
