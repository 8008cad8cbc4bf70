/*
 * Decides whether an RM device holds a license by decoding each license key with
 * LicenseInformationService against a shell version, then testing the decoded flags. Profile-type
 * checks use offline data and the last known shell version. The control-center and professional
 * checks use the current online shell version and consult both online and offline key lists.
 */
namespace VisuNetCC4.ProfileDialogs.Services
{
    using System.Linq;
    using VisuNetCC4.Models;
    using VisuNetCC4.Shared.Services;
    using VisuNetServiceContracts;

    public class LicenseChecker
    {
        public bool RmHasLicenseForProfileType(ProfileTypeInformation profileType, XmlRMDevice rmDevice)
        {
            var platformVersion = new System.Version(rmDevice.OfflineData.LastShellVersion);

            // A decoded value with any error bit counts as NoLicense, and an empty key list still
            // yields one NoLicense value. The result is true if one key holds every required bit:
            // required 0b0110 passes against 0b0111 but fails against 0b0100.
            return rmDevice.OfflineData.ShellInformationData.LicenseKeys
                .Select(lic => LicenseInformationService.GetLicenseInformation(lic, platformVersion))
                .Select(license => (license & LicenseInfoEnum.ErrorMask) == 0 ? license : LicenseInfoEnum.NoLicense)
                .DefaultIfEmpty(LicenseInfoEnum.NoLicense)
                .Any(license => ((uint)license & profileType.RequiredLicense) == profileType.RequiredLicense);
        }

        public bool RmHasLicenseForProfileType(string profileTypeString, XmlRMDevice rmDevice)
        {
            // An unknown type string, or a device lacking offline shell data, yields no type and
            // so false without any key decoding.
            var profileType = GetProfileType(profileTypeString, rmDevice);
            if (profileType == null)
            {
                return false;
            }

            return RmHasLicenseForProfileType(profileType, rmDevice);
        }

        private ProfileTypeInformation GetProfileType(string profileType, XmlRMDevice rmDevice)
        {
            return rmDevice?.OfflineData?.ShellInformationData?
                .AvailableProfileTypes2?
                .FirstOrDefault(pt => pt.Type == profileType);
        }

        public bool RmHasCCLicense(XmlRMDevice rmDevice)
        {
            return RMHasLicense(rmDevice, LicenseInfoEnum.ControlCenterRM);
        }

        public bool RmHasProLicense(XmlRMDevice rmDevice)
        {
            return RMHasLicense(rmDevice, LicenseInfoEnum.Professional);
        }

        private bool RMHasLicense(XmlRMDevice rmDevice, LicenseInfoEnum licenseEnum)
        {
            if (string.IsNullOrWhiteSpace(rmDevice.OnlineData.CurrentShellVersion))
            {
                return false;
            }

            var lanroLinVersion = new System.Version(rmDevice.OnlineData.CurrentShellVersion);

            bool? licenseGeneral = rmDevice.OnlineData.DeviceOnlineData?.LicenseKeys?
                .Select(key => LicenseInformationService.GetLicenseInformation(key, lanroLinVersion))
                .Any(license => (license & licenseEnum) == licenseEnum);

            bool? licenseSpecific = rmDevice.OfflineData?.ShellInformationData?.LicenseKeys?
                .Select(key => LicenseInformationService.GetLicenseInformation(key, lanroLinVersion))
                .Any(license => (license & licenseEnum) == licenseEnum);

            // Online keys win when they grant the flag; otherwise the offline result decides. For
            // example, online false with offline true returns true, while both lists missing
            // returns false.
            return (licenseGeneral.GetValueOrDefault() || ((!licenseSpecific.GetValueOrDefault()) && (!licenseGeneral.HasValue)) ? licenseGeneral : licenseSpecific) ?? false;
        }
    }
}
