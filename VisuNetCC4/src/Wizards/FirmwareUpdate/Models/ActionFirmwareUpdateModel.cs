using System.Collections.Generic;
using DevExpress.Mvvm;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Tasks;
using VisuNetCC4.Wizards.General.Tasks.FirmwareUpdate;

namespace VisuNetCC4.Wizards.FirmwareUpdate.Models
{
    /// <summary>
    /// Updates the firmware of each device from one update file, in maintenance mode: the old
    /// update files are removed, the file is transferred, and the device installs it.
    /// </summary>
    public class ActionFirmwareUpdateModel : ActionModelBase
    {
        public ActionFirmwareUpdateModel(List<XmlRMDevice> devices, string actionType) : base(devices, actionType)
        {
        }

        public IFileInfo FirmwareUpdateFilePath { get; set; }

        public override bool ForceMaintenanceMode => true;

        public override string Details => this.FirmwareUpdateFilePath?.GetFullName() ?? string.Empty;

        internal override IEnumerable<ActionStep> CreateSteps(XmlRMDevice rmDevice)
        {
            yield return new RemoveOldFirmwareStep();
            yield return new TransferUpdateFileStep(rmDevice.HostName, this.FirmwareUpdateFilePath);
            yield return new PerformUpdateStep(this.FirmwareUpdateFilePath);
        }
    }
}
