/*
 * Shuts a device down through the maintenance channel after the same CC license check the restart
 * step uses, reporting progress and failures through MessageCallback. A missing license, a false
 * answer from ShutdownDeviceAsync or any exception yields false. Only an accepted shutdown returns
 * true.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Services;
using VisuNetCC4.Properties;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Wizards.General.Tasks
{
    internal class ShutDownStep : ActionStep
    {
        public override string Title => "Shut Down";
        
        public override Action<string> MessageCallback { get; set; }
        protected override async Task<bool> OnExecute(ILanroLin4MaintenanceServiceClient channel, InstanceContext context, XmlRMDevice rmDevice)
        {
            try
            {
                MessageCallback.Invoke($"Shutdown Device");
                var licenseChecker = IoC.Instance.Get<LicenseChecker>();
                // The check comes before any call to the device, so an unlicensed device is never
                // asked to shut down.
                if (!licenseChecker.RmHasCCLicense(rmDevice))
                {
                    Log.Warn(this, $"Shutdown Failed, Device has no valid CC license {rmDevice.HostName}");
                    MessageCallback.Invoke($@"Shutdown Failed, Device has no valid CC license {rmDevice.HostName}");
                    return false;
                }
                // The device answers false when it refuses.
                if (!await channel.ShutdownDeviceAsync())
                {
                    MessageCallback.Invoke(Strings.MaintenanceStep_DeviceRefused);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions are caught and turned into false, so the step reports a failed result
                // instead of throwing.
                Log.Error(this, "Could not shutdown device.", ex);
                MessageCallback.Invoke("Could not shutdown device. Exception: " + ex.Message);
                return false;
            }
        }
    }
}
