/*
 * Removes the old firmware from a device as a wizard step, after checking that the device holds a
 * CC license. The license check comes before any removal, so an unlicensed device fails the step
 * with a warning and a message, and no removal call is made. Each failure is logged, reported
 * through MessageCallback and returns false.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Services;
using VisuNetCC4.Services;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Wizards.General.Tasks.FirmwareUpdate
{
    internal class RemoveOldFirmwareStep : ActionStep
    {
        public override string Title => "Remove Old Firmware";

        public override Action<string> MessageCallback { get; set; }

        protected override async Task<bool> OnExecute(ILanroLin4MaintenanceServiceClient channel,
            InstanceContext context,
            XmlRMDevice rmDevice)
        {
            try
            {
                MessageCallback("Remove old Firmware File.");
                var licenseChecker = IoC.Instance.Get<LicenseChecker>();
                if (!licenseChecker.RmHasCCLicense(rmDevice))
                {
                    Log.Warn(this, "Firmware Update Failed, Device has no valid CC license " + rmDevice.HostName);
                    MessageCallback("Firmware Update Failed, Device has no valid CC license " + rmDevice.HostName);
                    return false;
                }
                // This is reached only after the license check passes. The step succeeds once the
                // awaited removal completes without throwing.
                await
                   IoC.Instance.Get<FirmwareUpdateService>()
                       .RemoveOldFirmware(channel, context, rmDevice);
                return true;
            }
            catch (NullReferenceException ex)
            {
                // Null references and WCF faults each have their own clause and are logged as
                // errors. Other exceptions are logged as warnings.
                Log.Error(this, "NullReferenceException in RemoveOldFirmwareFilesStep()", ex);
                MessageCallback("NullReferenceException in RemoveOldFirmwareFilesStep(): " + ex.Message);
                return false;
            }
            catch (FaultException ex)
            {
                Log.Error(this, "FaultException in RemoveOldFirmwareFilesStep()", ex);
                MessageCallback("FaultException in RemoveOldFirmwareFilesStep(): " + ex.Message);
                return false;
            }
            catch (Exception ex) when (!(ex.InnerException is FaultException))
            {
                // This last clause excludes exceptions that wrap a FaultException, so those
                // propagate to the caller instead of failing the step here. A FaultException
                // thrown directly is already caught by the clause above.
                Log.Warn(this, "Exception in RemoveOldFirmwareFilesStep()", ex);
                MessageCallback("Exception in RemoveOldFirmwareFilesStep(): " + ex.Message);
                return false;
            }
        }
    }
}
