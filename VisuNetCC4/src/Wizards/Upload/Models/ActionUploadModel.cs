using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Tasks;

namespace VisuNetCC4.Wizards.Upload.Models
{
    /// <summary>
    /// Writes the project's settings of each device to the device, in maintenance mode, then
    /// copies them into the project's device of the same serial number.
    /// </summary>
    public class ActionUploadModel : ActionModelBase
    {
        public ActionUploadModel(List<XmlRMDevice> devices, string actionType) : base(devices, actionType)
        {
        }

        public override bool ForceMaintenanceMode => true;

        internal override IEnumerable<ActionStep> CreateSteps(XmlRMDevice rmDevice)
        {
            yield return new UploadStep(rmDevice);
            yield return new UpdateVisuNetCCStep(rmDevice);
        }
    }
}
