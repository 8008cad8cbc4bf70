/*
 * Copies a device's offline configuration onto the matching device in the current project and
 * marks the project as changed. After a CC license check, it finds the project device by serial
 * number and assigns it the result of DataContractCopier.GetDeepCopy on the passed device's
 * offline data. It then sends a ProjectDirtyMessage through the messenger. Each failure, including
 * any thrown exception, is logged, reported through MessageCallback and returns false.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Messages;
using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Services;
using VisuNetCC4.Services;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Wizards.General.Tasks
{
    internal class UpdateVisuNetCCStep : ActionStep
    {
        private readonly XmlRMDevice _rm;

        public UpdateVisuNetCCStep(XmlRMDevice rm)
        {
            _rm = rm;
        }

        public override string Title => "Update VisuNet CC";

        public override Action<string> MessageCallback { get; set; }

        protected override async Task<bool> OnExecute(ILanroLin4MaintenanceServiceClient channel,InstanceContext context,XmlRMDevice rmDevice)
        {
            try
            {
                MessageCallback("Update VisuNet CC");
                var licenseChecker = IoC.Instance.Get<LicenseChecker>();
                if (!licenseChecker.RmHasCCLicense(rmDevice))
                {
                    Log.Warn(this, "CC Update Failed, Device has no valid CC license " + rmDevice.HostName);
                    MessageCallback("CC Update Failed, Device has no valid CC license " + rmDevice.HostName);
                    return false;
                }

                var projectService = IoC.Instance.Get<ProjectService>();
                // Project devices without online data are skipped, serial numbers are compared
                // ignoring case (ab12 matches AB12), and the first match wins. If nothing matches,
                // projectDevice is null and the next line throws, which the catch below turns into
                // a false result.
                var projectDevice = projectService.GetRmDevices().Where(x => x.OnlineData.DeviceOnlineData != null && string.Equals(x.OnlineData.DeviceOnlineData.SerialNumber, rmDevice.OnlineData.DeviceOnlineData.SerialNumber,StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                projectDevice.OfflineData = DataContractCopier.GetDeepCopy(rmDevice.OfflineData);

                // The message is sent only after the assignment succeeds. A failed lookup never
                // gets here, because its exception leaves the try block first.
                IoC.Instance.Get<IMessenger>().Send(new ProjectDirtyMessage());
                return true;

            }
            catch (Exception ex)
            {
                Log.Error(this, "Could not Update VisuNet CC. Device: " + rmDevice.Name, ex);
                MessageCallback("Could not Update VisuNet CC. Device: " + rmDevice.Name + " Exception: " + ex.Message);

                return false;
            }
        }
    }
}
