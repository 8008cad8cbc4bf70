/*
 * Uploads a device's offline shell settings over a maintenance channel and reports the outcome as
 * an UploadResultItem. Profiles the device has no license for are removed from the offline data.
 * The data are then downgraded to the device's service version and sent. On success, the matching
 * project device gets a hash of the uploaded administrator password and is marked clean.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.DataTypes;
using VisuNetCC4.Models;
using VisuNetCC4.Models.ServiceVersioning;
using VisuNetCC4.ProfileDialogs.Services;
using VisuNetCC4.Properties;
using VisuNetCC4.Shared.Helper;
using VisuNetCC4.Shared.Services;
using VisuNetLanroLin4ServiceClient.Interfaces;
using VisuNetServiceContracts;

namespace VisuNetCC4.Services
{
    public class UploadService
    {
        protected RmDeviceServiceLocator RmDeviceServiceLocator => IoC.Instance.Get<RmDeviceServiceLocator>();

        public async Task<UploadResultItem> UploadOfflineData(ILanroLin4MaintenanceServiceClient channel, XmlRMDevice rmDevice)
        {
            // This call is outside the try, so a failure while getting the service version reaches
            // the caller instead of becoming a result item.
            var serviceVersion = await RmDeviceServiceLocator.GetInstance(rmDevice).GetServiceVersionAsync();
            try
            {
                var licenseChecker = IoC.Instance.Get<LicenseChecker>();

                // Where is lazy, so the license check and its log line run per profile only when
                // ToArray enumerates it. A null ProfilesInfo stays null.
                var profiles = rmDevice.OfflineData.ShellInformationData.ProfilesInfo
                    ?.Where(profile =>
                    {
                        Log.Debug(this, "Checking License");
                        return licenseChecker.RmHasLicenseForProfileType(profile.Type, rmDevice);
                    });
                // The filtered array replaces the device's own offline profiles, so unlicensed
                // profiles are removed from the project data, not only from this upload.
                rmDevice.OfflineData.ShellInformationData.ProfilesInfo = profiles?.ToArray();

                var downgradedData = IoC.Instance.Get<ServiceVersionConverter>().DowngradeLanroLinInformationForUpload(rmDevice.OfflineData, serviceVersion);

                // A false reply from the device becomes one of two results. If the secure tunnel
                // was enabled in the sent data, the result is SecureTunnelSettingsError; otherwise
                // it is RmError.
                if (!await channel.SetLanroLinInformationAsync(downgradedData.ShellInformationData, RequiredRestartMode.NoRestartRequired))
                {
                    if (downgradedData.ShellInformationData.SecureTunnelServerInformation != null && downgradedData.ShellInformationData.SecureTunnelServerInformation.SecureTunnelServiceEnabled)
                    {
                        return new UploadResultItem
                        {
                            Result = UploadResult.SecureTunnelSettingsError,
                            Message =
                                Strings.UploadService_LanroLinFailedToSetSettingsSecureTunnel
                        };
                    }

                    return new UploadResultItem
                    {
                        Result = UploadResult.RmError,
                        Message = Strings.UploadService_LanroLinFailedToSetSettingsGeneral
                    };
                }
                // The project device is updated only when the device accepted the settings.
                ShellInfoHasBeenUploaded(rmDevice);
                return new UploadResultItem
                {
                    Result = UploadResult.Success,
                    Message = ""
                };
            }
            catch (Exception ex) when (!(ex.InnerException is FaultException))
            {
                // Exceptions whose inner exception is a FaultException are not caught and reach
                // the caller. All others are logged and returned as a Debug result carrying the
                // exception message.
                Log.Warn(this, "Exception in UploadLanroLinSettingsStep()", ex);
                return new UploadResultItem
                {
                    Result = UploadResult.Debug,
                    Message = ex.Message
                };
            }
        }

        private void ShellInfoHasBeenUploaded(XmlRMDevice rmDevice)
        {
            // The matching project device is found by serial number, ignoring case, and devices
            // without online data are skipped. The uploaded device itself must have online data,
            // or reading its serial number throws.
            var onlineRmDevice = IoC.Instance.Get<ProjectService>().GetRmDevices().FirstOrDefault(
                x =>
                x.OnlineData.DeviceOnlineData != null && 
                string.Equals(x.OnlineData.DeviceOnlineData.SerialNumber,
                    rmDevice.OnlineData.DeviceOnlineData.SerialNumber, StringComparison.OrdinalIgnoreCase));

            // If no project device matches, nothing is marked as uploaded.
            if (onlineRmDevice == null)
                return;
            var shellInformationData = rmDevice.OfflineData.ShellInformationData;

            // The stored administrator password is Base64 text of AES-encrypted bytes. It is
            // decoded, decrypted and then hashed with PasswordHashingService.
            var decryptedPassword = AesEncryption.DecryptStringFromBytes(Convert.FromBase64String(shellInformationData.SecuritySettings.AdministratorPassword));
            onlineRmDevice.PasswordHash = PasswordHashingService.HashPassword(decryptedPassword);
            // After a successful upload the device no longer has its one upload without a license,
            // and its pending changes count as uploaded.
            onlineRmDevice.CanUploadOnceWithoutLicense = false;
            onlineRmDevice.IsDirty = false;
        }
    }
}
