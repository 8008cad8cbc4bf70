using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Tasks;

namespace VisuNetCC4.Wizards.Download.Models
{
    /// <summary>
    /// Replaces the project's settings of each device with the device's own.
    /// </summary>
    public class ActionDownloadModel : ActionModelBase
    {
        public ActionDownloadModel(List<XmlRMDevice> devices, string actionType) : base(devices, actionType)
        {
        }

        internal override IEnumerable<ActionStep> CreateSteps(XmlRMDevice rmDevice)
        {
            yield return new DownloadStep();
        }
    }
}
