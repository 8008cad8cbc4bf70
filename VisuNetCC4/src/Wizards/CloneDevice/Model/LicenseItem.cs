using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using VisuNetCC4.Shared.Services;
using VisuNetCC4.Wizards.General.Model;
using VisuNetServiceContracts;

namespace VisuNetCC4.Wizards.CloneDevice.Model
{
    /// <summary>
    /// One license key of a target device: a license the clone needs, or a key the device already
    /// has. The key may be left blank, which gives the device no key for it.
    /// </summary>
    public class LicenseItem : BindableBase
    {
        private string licenseKey;
        private LicenseItemValidationError validationError;

        public string DeviceName { get; set; }

        public string SerialNumber { get; set; }

        public string ShellVersion { get; set; }

        public LicenseInfoEnum RequiredLicense { get; set; }

        public string LicenseKey
        {
            get => this.licenseKey;
            set => this.SetProperty(ref this.licenseKey, value);
        }

        public LicenseItemValidationError ValidationError
        {
            get => this.validationError;
            private set => this.SetProperty(ref this.validationError, value);
        }

        /// <summary>
        /// A key that another device's row also has is a duplicate; otherwise a key whose license
        /// information for the device's shell version carries an error code is invalid. A blank key
        /// is no error.
        /// </summary>
        public void ValidateLicenseItem(IEnumerable<LicenseItem> allLicenses)
        {
            if (string.IsNullOrWhiteSpace(this.LicenseKey))
            {
                this.ValidationError = LicenseItemValidationError.NoError;
            }
            else if (allLicenses.Any(item => item != this
                && !string.Equals(item.SerialNumber, this.SerialNumber, StringComparison.OrdinalIgnoreCase)
                && string.Equals(item.LicenseKey?.Trim(), this.LicenseKey.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                this.ValidationError = LicenseItemValidationError.DuplicatedKey;
            }
            else if (!Version.TryParse(this.ShellVersion, out var shellVersion)
                || (LicenseInformationService.GetLicenseInformation(this.LicenseKey, shellVersion) & LicenseInfoEnum.ErrorMask) != 0)
            {
                this.ValidationError = LicenseItemValidationError.InvalidKey;
            }
            else
            {
                this.ValidationError = LicenseItemValidationError.NoError;
            }
        }
    }
}
