using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Tasks;

namespace VisuNetCC4.Wizards.Shutdown.Models
{
    /// <summary>
    /// Shuts each device down. The call needs no maintenance mode.
    /// </summary>
    public class ActionShutdownModel : ActionModelBase
    {
        public ActionShutdownModel(List<XmlRMDevice> devices, string actionType) : base(devices, actionType)
        {
        }

        internal override IEnumerable<ActionStep> CreateSteps(XmlRMDevice rmDevice)
        {
            yield return new ShutDownStep();
        }
    }
}
