using System.Collections.Generic;
using System.Linq;
using VisuNetCC4.Interfaces;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Tasks;

namespace VisuNetCC4.Wizards.General.Models
{
    /// <summary>
    /// What a wizard collects for its action: the devices and the choices of its pages. It makes
    /// one task per device, which runs the steps of the action on that device.
    /// </summary>
    public abstract class ActionModelBase : IActionModel
    {
        /// <summary>
        /// The devices are copied, so a page that narrows them does not change the caller's list.
        /// </summary>
        protected ActionModelBase(List<XmlRMDevice> devices, string actionType)
        {
            this.Devices = new List<XmlRMDevice>(devices);
            this.ActionType = actionType;
        }

        public List<XmlRMDevice> Devices { get; }

        /// <summary>
        /// True when the steps need the device in maintenance mode; the task then enters it before
        /// the first step and leaves it after the last.
        /// </summary>
        public virtual bool ForceMaintenanceMode => false;

        public string ActionType { get; set; }

        /// <summary>
        /// The choices of the wizard's pages, as the summary page shows them.
        /// </summary>
        public virtual string Details => string.Empty;

        public IEnumerable<IActionTask> CreateActionTasks()
        {
            return this.Devices.Select(this.CreateActionTask).ToList();
        }

        /// <summary>
        /// The task of one device, which runs the action's steps on it.
        /// </summary>
        internal virtual IActionTask CreateActionTask(XmlRMDevice rmDevice)
        {
            return new ActionTask(rmDevice, this.ActionType, this.ForceMaintenanceMode, this.CreateSteps(rmDevice));
        }

        internal abstract IEnumerable<ActionStep> CreateSteps(XmlRMDevice rmDevice);
    }
}
