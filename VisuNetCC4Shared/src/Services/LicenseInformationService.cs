using System;
using VisuNetServiceContracts;

namespace VisuNetCC4.Shared.Services
{
    /// <summary>
    /// Decodes a licence key for a shell version. The key format is not part of this program, so
    /// no key is accepted: a blank key is no licence, any other key is invalid.
    /// </summary>
    public static class LicenseInformationService
    {
        public static LicenseInfoEnum GetLicenseInformation(string licenseKey, Version shellVersion)
        {
            return string.IsNullOrWhiteSpace(licenseKey) ? LicenseInfoEnum.NoLicense : LicenseInfoEnum.Invalid;
        }
    }
}
