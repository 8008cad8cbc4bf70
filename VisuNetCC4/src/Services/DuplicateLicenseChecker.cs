/*
 * Decides whether any non-developer license key of one RM device also appears on another device in
 * the project. Keys on both sides are reduced to their digits before comparison, so separators and
 * letters do not affect a match. The other devices' keys are collected into a hash set for the
 * lookups. Developer and development-station licenses, classified using the device's last shell
 * version, are filtered out of the checked device's keys only.
 */
using System.Collections.Generic;
using System.Linq;
using VisuNetCC4.Models;
using VisuNetCC4.Shared.Services;
using VisuNetServiceContracts;

namespace VisuNetCC4.Services
{
    public class DuplicateLicenseChecker
    {
        private readonly ProjectService projectService;
        private readonly XmlRMDevice rmDevice;

        public DuplicateLicenseChecker(ProjectService projectService, XmlRMDevice rmDevice)
        {
            this.projectService = projectService;
            this.rmDevice = rmDevice;
        }
        
        /// <summary>
        /// Returns false when the device has no license list; otherwise it returns true at the
        /// first checked key found in the set. Example: "12-34" and "1234" both become "1234" and
        /// count as a match.
        /// </summary>
        public bool IsRMsLicenseIsUsedInAnotherDevice()
        {
            var licensesToCheckForDuplicates = GetLicensesToCheckForDuplicates(rmDevice);
            if (licensesToCheckForDuplicates == null)
            {
                return false;
            }
            var allOtherRmsLicenses = GetAllOtherRmsLicenses();
            return licensesToCheckForDuplicates.Any(license => allOtherRmsLicenses.Contains(license));
        }

        private IEnumerable<string> GetLicensesToCheckForDuplicates(XmlRMDevice rmDevice)
        {
            var licenseKeys = rmDevice.OfflineData.ShellInformationData.LicenseKeys;
            if (licenseKeys == null)
            {
                return null;
            }
            return licenseKeys.Where(LicenseIsNotADeveloperLicense).Select(FilterNonDigits);
        }

        private bool LicenseIsNotADeveloperLicense(string license)
        {
            var lanroLinVersion = rmDevice.OfflineData.LastShellVersion;
            // The System.Version constructor throws if the stored shell version string is null or
            // not a valid version, and that exception leaves the public check.
            var licenseInfo = LicenseInformationService.GetLicenseInformation(license, new System.Version(lanroLinVersion));

            var isSingleDevWitoutUpdateAssurance = licenseInfo.HasFlag(LicenseInfoEnum.Development);
            var isDevStation = licenseInfo.HasFlag(LicenseInfoEnum.DevelopmentStation);

            return !isSingleDevWitoutUpdateAssurance && !isDevStation;
        }

        private ISet<string> GetAllOtherRmsLicenses()
        {
            return new HashSet<string>(
                GetAllOtherRms()
                    .Where(rm => rm.OfflineData.ShellInformationData?.LicenseKeys != null)
                    .SelectMany(rm => rm.OfflineData.ShellInformationData.LicenseKeys)
                    .Select(FilterNonDigits));
        }

        private IEnumerable<XmlRMDevice> GetAllOtherRms()
        {
            // Drops the checked device itself, so that its own keys are not counted as duplicates.
            return projectService.Devices.Where(rm => rm != rmDevice);
        }
        
        
        private static string FilterNonDigits(string license)
        {
            return new string(license.Where(c => char.IsDigit(c)).ToArray());
        }
    }
}
