/*
 * Uploads a device's offline data through UploadService as a wizard step, once the device passes a
 * CC license check. The step succeeds only when the result is UploadResult.Success. Any other
 * result, a missing license or an exception is logged, reported through MessageCallback and
 * returns false.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.DataTypes;
using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Services;
using VisuNetCC4.Services;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Wizards.General.Tasks
{
    internal class UploadStep : ActionStep
    {
        private readonly XmlRMDevice _rm;

        public UploadStep(XmlRMDevice rm)
        {
            _rm = rm;
        }

        public override string Title => "Upload";

        protected RmDeviceServiceLocator RmDeviceServiceLocator { get { return IoC.Instance.Get<RmDeviceServiceLocator>(); } }
        protected override async Task<bool> OnExecute(ILanroLin4MaintenanceServiceClient channel,InstanceContext context,XmlRMDevice rmDevice)
        {
            try
            {
                MessageCallback("Upload Settings");
                var licenseChecker = IoC.Instance.Get<LicenseChecker>();
                if (!licenseChecker.RmHasCCLicense(rmDevice))
                {
                    Log.Warn(this, "Upload Failed, Device has no valid CC license " + rmDevice.HostName);
                    MessageCallback("Upload Failed, Device has no valid CC license " + rmDevice.HostName);
                    return false;
                }
                
                //upload
                UploadResultItem uploadResult = await IoC.Instance.Get<UploadService>().UploadOfflineData(channel, rmDevice);

                // Any result other than Success falls through to the warning below and then to the
                // final return false. The service's message is passed on in both the log and the
                // callback.
                if (uploadResult.Result == UploadResult.Success)
                    return true;

                Log.Warn(this, "Upload Failed " + uploadResult.Message);
                MessageCallback("Upload Failed " + uploadResult.Message);

            }
            catch (Exception ex)
            {
                // This catch has no filter, unlike the transfer steps. Every exception fails the
                // step here, including those that wrap a FaultException.
                Log.Error(this, "Upload Failed", ex);
                MessageCallback("Upload Failed. Exception: " + ex.Message);
                return false;
            }
            return false;
        }
        public override Action<string> MessageCallback { get; set; }
    }
}
