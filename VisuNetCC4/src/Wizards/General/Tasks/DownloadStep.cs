using System;
using System.ServiceModel;
using System.Threading.Tasks;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Models.ServiceVersioning;
using VisuNetCC4.Properties;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Wizards.General.Tasks
{
    /// <summary>
    /// Wizard step that replaces the project's settings of the device with those the device has
    /// now, brought to the project's service version. The settings come over the regular service;
    /// the channel is not used.
    /// </summary>
    internal class DownloadStep : ActionStep
    {
        public override string Title => "Download";

        public override Action<string> MessageCallback { get; set; }

        protected override async Task<bool> OnExecute(ILanroLin4MaintenanceServiceClient channel, InstanceContext context, XmlRMDevice rmDevice)
        {
            try
            {
                MessageCallback("Download Settings");
                // An unreachable device answers with no shell information; the project's settings
                // are then left as they are.
                if (!await ReplaceSettingsAsync(IoC.Instance.Get<RmDeviceServiceLocator>().GetInstance(rmDevice), rmDevice))
                {
                    Log.Warn(this, "Download Failed, no settings from " + rmDevice.HostName);
                    MessageCallback(Strings.MaintenanceStep_DownloadSettingsNoData);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(this, "Download Failed", ex);
                MessageCallback("Download Failed. Exception: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Replaces the project's settings of the device with those it has now, brought to the
        /// project's service version; false when the device sends none.
        /// </summary>
        internal static async Task<bool> ReplaceSettingsAsync(RmDeviceService rmDeviceService, XmlRMDevice rmDevice)
        {
            var offlineData = await rmDeviceService.GetXMLRMDeviceOfflineDataAsync();
            if (offlineData.ShellInformationData == null)
            {
                return false;
            }

            rmDevice.OfflineData = IoC.Instance.Get<ServiceVersionConverter>().UpdateLanroLinInformationForProject(offlineData);
            // The local changes are overwritten, so nothing is left to upload.
            rmDevice.IsDirty = false;
            return true;
        }
    }
}
