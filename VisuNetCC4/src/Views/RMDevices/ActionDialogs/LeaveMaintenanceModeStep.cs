/*
 * A maintenance step that asks the device, over the maintenance service channel, to leave
 * maintenance mode. It closes step sequences such as the settings upload.
 */
using System.Threading.Tasks;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    /// Ends maintenance mode and the maintenance session.
    /// </summary>
    public class LeaveMaintenanceModeStep : MaintenanceServiceFunctionStep
    {
        public LeaveMaintenanceModeStep()
            : base(Strings.MaintenanceStep_LeaveMaintenanceMode, LeaveAsync)
        {
        }

        private static async Task LeaveAsync(ILanroLin4MaintenanceServiceClient channel, XmlRMDevice rmDevice)
        {
            await channel.LeaveMaintenanceModeAsync();
        }
    }
}
