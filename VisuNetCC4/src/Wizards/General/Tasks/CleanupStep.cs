using System;
using System.ServiceModel;
using System.Threading.Tasks;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Wizards.General.Tasks
{
    /// <summary>
    /// Wizard step that starts the disk cleanup of the device; the device view shows its progress.
    /// The call goes over the regular service; the channel is not used.
    /// </summary>
    internal class CleanupStep : ActionStep
    {
        public override string Title => "Clean Up Disk";

        public override Action<string> MessageCallback { get; set; }

        protected override async Task<bool> OnExecute(ILanroLin4MaintenanceServiceClient channel, InstanceContext context, XmlRMDevice rmDevice)
        {
            try
            {
                MessageCallback("Start Cleanup");
                // The device answers with an empty string when the cleanup started, else with the
                // reason it did not.
                var error = await IoC.Instance.Get<RmDeviceServiceLocator>().GetInstance(rmDevice).StartCleanupAsync();
                if (!string.IsNullOrEmpty(error))
                {
                    Log.Warn(this, "Cleanup Failed on " + rmDevice.HostName + ": " + error);
                    MessageCallback("Cleanup Failed: " + error);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(this, "Cleanup Failed", ex);
                MessageCallback("Cleanup Failed. Exception: " + ex.Message);
                return false;
            }
        }
    }
}
