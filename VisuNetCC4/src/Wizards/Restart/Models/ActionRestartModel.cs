using System.Collections.Generic;
using System.ComponentModel;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Tasks;

namespace VisuNetCC4.Wizards.Restart.Models
{
    /// <summary>
    /// Restarts each device, with the write protection choice for devices whose service can set it.
    /// The calls need no maintenance mode.
    /// </summary>
    public class ActionRestartModel : ActionModelBase
    {
        public ActionRestartModel(List<XmlRMDevice> devices, string actionType) : base(devices, actionType)
        {
        }

        public SelectRestartOptionEnum RestartOption { get; set; } = SelectRestartOptionEnum.DontModify;

        public override string Details => TypeDescriptor.GetConverter(typeof(SelectRestartOptionEnum)).ConvertToString(this.RestartOption);

        internal override IEnumerable<ActionStep> CreateSteps(XmlRMDevice rmDevice)
        {
            yield return new RestartStep(this.RestartOption, rmDevice.OnlineData.CurrentServiceVersion);
        }
    }
}
