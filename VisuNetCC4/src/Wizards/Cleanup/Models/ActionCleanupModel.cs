/*
 * Gives the cleanup action its per-device steps: every device, whatever its settings, gets the
 * same single CleanupStep.
 */
using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Tasks;

namespace VisuNetCC4.Wizards.Cleanup.Models
{
    /// <summary>
    /// Starts the disk cleanup of each device.
    /// </summary>
    public class ActionCleanupModel : ActionModelBase
    {
        public ActionCleanupModel(List<XmlRMDevice> devices, string actionType) : base(devices, actionType)
        {
        }

        internal override IEnumerable<ActionStep> CreateSteps(XmlRMDevice rmDevice)
        {
            // A fresh step is made on each call, created lazily when the iterator is enumerated.
            yield return new CleanupStep();
        }
    }
}
