/*
 * Describes a batch action over a list of devices, whether it forces maintenance mode, and how it
 * produces the tasks to run.
 */
using System.Collections.Generic;
using VisuNetCC4.Models;

namespace VisuNetCC4.Interfaces
{
    interface IActionModel
    {
        List<XmlRMDevice> Devices { get; }

        bool ForceMaintenanceMode { get; }

        string ActionType { get; set; }

        IEnumerable<IActionTask> CreateActionTasks();
    }
}
