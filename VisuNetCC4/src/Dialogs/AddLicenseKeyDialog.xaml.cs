/*
 * Validates a license key typed into a dialog through IDataErrorInfo. The setter trims the key.
 * The indexer first checks the key against the Licenses collection, then asks
 * LicenseInformationService about it for the given shell version. Any failure becomes a resource
 * text, or "Invalid" when no text is found. Licenses must be assigned before validation runs.
 */
using DevExpress.Mvvm;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Properties;
using VisuNetCC4.Shared.Services;
using VisuNetServiceContracts;

namespace VisuNetCC4.Dialogs
{
    public partial class AddLicenseKeyDialog : UserControl
    {
        public AddLicenseKeyDialog()
        {
            InitializeComponent();
        }
    }

    class AddLicenseKeyViewModel : BindableBase, IDataErrorInfo
    {
        private string licenseKey;
        public ObservableCollection<string> Licenses { get; set; }
        /// <summary>
        /// Records for each validated property name whether its last check produced an error; only
        /// the indexer writes it.
        /// </summary>
        protected readonly Dictionary<string, bool> isInvalid = new Dictionary<string, bool>();

        public AddLicenseKeyViewModel(Version shellVersion)
        {
            ShellVersion = shellVersion;
        }

        public string LicenseKey
        {
            get { return licenseKey; }
            // A key pasted with surrounding spaces is stored and validated without them; the value
            // must not be null.
            set { SetProperty(ref licenseKey, value.Trim()); }
        }

        public Version ShellVersion { get; }

        public string Error
        {
            // Only per-property errors are reported; the object-level error is always null.
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                Log.Debug(this, "Validate " + columnName);

                string result = null;

                if (columnName == "LicenseKey")
                {
                    // check if a license with the same name already exists
                    if (Licenses.Contains(LicenseKey))
                    {
                        // A duplicate is reported with the combined NameExists and NameInvalid
                        // flags, without asking the license service.
                        LicenseInfoEnum info = LicenseInfoEnum.NameExists | LicenseInfoEnum.NameInvalid;
                        // The resource name is built from the member's name. A missing resource
                        // falls back to "Invalid".
                        result = Enums.ResourceManager.GetString("LicenseInfoEnum_" + Enum.GetName(typeof(LicenseInfoEnum), info));
                        if (string.IsNullOrWhiteSpace(result))
                            result = "Invalid";
                    }
                    else
                    {
                        LicenseInfoEnum info = LicenseInformationService.GetLicenseInformation(LicenseKey, ShellVersion);
                        // The key is rejected only when the flags masked by Error differ from Ok,
                        // so bits outside that mask don't fail validation.
                        if((info & LicenseInfoEnum.Error) != LicenseInfoEnum.Ok)
                        {
                            // This text is looked up in the Strings resource with an "Enums"
                            // prefix, unlike the duplicate case, which uses the Enums resource.
                            result = Strings.ResourceManager.GetString("Enums" + Enum.GetName(typeof(LicenseInfoEnum), info));
                            if (string.IsNullOrWhiteSpace(result))
                                result = "Invalid";
                        }
                    }
                }
                // The flag is refreshed on every validation. Columns other than LicenseKey always
                // pass and are stored as valid.
                isInvalid[columnName] = result != null;
                return result;
            }
        }
    }
}
