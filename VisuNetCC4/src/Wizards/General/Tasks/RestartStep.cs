/*
 * Restarts a device through the maintenance channel, but only if the license checker reports a CC
 * license for it. When the service version parses with a major of 2 or higher, Protect and
 * Unprotect call SetWriteFilterAndRestartDeviceAsync with true or false. Every other case calls
 * RestartDeviceAsync. Accepted turns a false answer into a refusal message. Any exception is
 * logged, reported and returned as false rather than thrown.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Services;
using VisuNetCC4.Properties;
using VisuNetCC4.Wizards.Restart.Models;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Wizards.General.Tasks
{
    internal class RestartStep : ActionStep
    {
        public override string Title => Enums.ActionOptions_Restart;
        public override Action<string> MessageCallback { get; set; }
        private readonly string serviceVersion;
        private readonly SelectRestartOptionEnum restartOption;
        public RestartStep(SelectRestartOptionEnum restartOption, string serviceVersion)
        {
            this.serviceVersion = serviceVersion;
            this.restartOption = restartOption;
        }
        protected override async Task<bool> OnExecute(ILanroLin4MaintenanceServiceClient channel, InstanceContext context, XmlRMDevice rmDevice)
        {
            try
            {
                // MessageCallback must be set before execution; a null callback throws here and
                // again inside the catch block.
                MessageCallback.Invoke($"Restart Device");
                var licenseChecker = IoC.Instance.Get<LicenseChecker>();
                // The license is checked before any call to the device, so an unlicensed device is
                // never contacted.
                if (!licenseChecker.RmHasCCLicense(rmDevice))
                {
                    Log.Warn(this, $"Restart Failed, Device has no valid CC license {rmDevice.HostName}");
                    MessageCallback.Invoke($@"Restart Failed, Device has no valid CC license {rmDevice.HostName}");
                    return false;
                }
                // Version.TryParse needs at least major.minor, so "2.0" takes this branch. "1.9",
                // a bare "2", null or unparsable text fall through to the plain restart.
                if (Version.TryParse(serviceVersion, out var ver) && ver.Major >= 2)
                {
                    if (restartOption == SelectRestartOptionEnum.Protect)
                    {
                        Log.Debug(this, $"Restart Device and enable Write Filter");
                        MessageCallback.Invoke($"Restart Device and enable Write Filter");
                        return Accepted(await channel.SetWriteFilterAndRestartDeviceAsync(true));
                    }

                    if (restartOption == SelectRestartOptionEnum.Unprotect)
                    {
                        Log.Debug(this, $"Restart Device and disable Write Filter");
                        MessageCallback.Invoke($"Restart Device and disable Write Filter");
                        return Accepted(await channel.SetWriteFilterAndRestartDeviceAsync(false));
                    }
                    
                    // The option is neither Protect nor Unprotect, so the device restarts without
                    // changing the write filter.
                    return Accepted(await channel.RestartDeviceAsync());
                }
                return Accepted(await channel.RestartDeviceAsync());
            }
            catch (Exception ex)
            {
                // Exceptions are caught and turned into false, so callers see a failed result
                // instead of a throw.
                Log.Error(this, "Could not restart device.", ex);
                MessageCallback.Invoke("Could not restart device. Exception: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The device answers false when it refuses to restart.
        /// </summary>
        private bool Accepted(bool accepted)
        {
            // The answer is returned unchanged; only a false answer also sends the refusal
            // message.
            if (!accepted)
            {
                MessageCallback.Invoke(Strings.MaintenanceStep_DeviceRefused);
            }

            return accepted;
        }
    }
}
