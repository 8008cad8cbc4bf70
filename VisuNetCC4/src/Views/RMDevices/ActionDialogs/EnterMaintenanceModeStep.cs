using System;
using System.Threading.Tasks;
using VisuNetCC4.Infrastructure.Services;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    /// Opens the maintenance session that the later steps run in. The device ends maintenance mode
    /// by itself after the maintenance access timeout of the settings unless it is left before.
    /// </summary>
    public class EnterMaintenanceModeStep : MaintenanceServiceFunctionStep
    {
        public EnterMaintenanceModeStep()
            : base(Strings.MaintenanceStep_EnterMaintenanceMode, EnterAsync)
        {
        }

        private static async Task EnterAsync(ILanroLin4MaintenanceServiceClient channel, XmlRMDevice rmDevice)
        {
            var timeout = VisuNetCCSettingsService.Instance.GetVisuNetCCSettings().MaintenanceAccessTimeout;
            var response = await channel.EnterMaintenanceModeAsync(timeout);
            if (!response.WasSuccessful)
            {
                throw new InvalidOperationException(string.Format(Strings.MaintenanceStep_EnterMaintenanceModeRefused, response.ReasonCode));
            }
        }
    }
}
