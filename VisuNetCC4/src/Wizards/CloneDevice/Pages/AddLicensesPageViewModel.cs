using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using VisuNetCC4;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Shared.Services;
using VisuNetCC4.Wizards.CloneDevice.Model;
using VisuNetCC4.Wizards.General.Model;
using VisuNetServiceContracts;

namespace VisuNetCC4.Wizards.CloneDevice.Pages
{
    /// <summary>
    /// Page that builds one license row per target device and required license, followed by rows
    /// for that device's remaining keys. Next is allowed only when every row validates.
    /// </summary>
    public class AddLicensesPageViewModel : PageViewModelBase, ISupportWizardNextCommand, ISupportWizardBackCommand, System.ComponentModel.INotifyPropertyChanged
    {
        private CloneDeviceModel model;
        public ObservableCollection<LicenseItem> AllLicenses { get; } = new ObservableCollection<LicenseItem>();

        public AddLicensesPageViewModel()
        {
            ShowBackButton = true;
            ShowNextButton = true;
            ShowCancelButton = true;
        }

        public override void OnInternalNext(object sender, EventArgs eventArgs)
        {
            this.SetNewLicenses();
        }

        public override void OnLoaded()
        {
            // Parent must be a CloneDeviceWizardViewModel or the cast throws. Until this runs,
            // model is null and both CanGoForward and CanGoBack stay false.
            this.model = ((CloneDeviceWizardViewModel)this.Parent).CloneDeviceModel;
            // Rebuilt on every load from each device's current LicenseKeys. SetNewLicenses writes
            // those keys on Next only.
            this.BuildAllLicensesList();
        }

        /// <summary>
        /// Revalidates every row whenever a key changes, passing the full list so each row is
        /// checked against every other row: a key entered or removed in one row can make another
        /// row's key a duplicate, or no longer one.
        /// </summary>
        protected void LicenseList_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender.GetType() == typeof(LicenseItem) && string.Equals(e.PropertyName, "LicenseKey", StringComparison.OrdinalIgnoreCase))
            {
                this.AllLicenses.ForEach(x => x.ValidateLicenseItem(this.AllLicenses));
            }
        }

        /// <summary>
        /// For each target device there are two passes. First, one row per needed license. Second,
        /// one row per device key not already used by a row with the same host and serial, so keys
        /// that aren't needed are kept. When all rows are there, each is checked against all others.
        /// </summary>
        private void BuildAllLicensesList()
        {
            this.AllLicenses.Clear();
            HashSet<LicenseInfoEnum> neededLicenses = this.GetNeededLicenses();

            foreach (CloneDeviceItem currentDevice in this.model.SelectedDevicesForCloningNewConfig)
            {
                if (neededLicenses != null)
                {
                    neededLicenses.ForEach(
                        neededLicense =>
                        {
                            var newLicenseItem = new LicenseItem
                            {
                                DeviceName = currentDevice.ReferencedDevice.HostName,
                                SerialNumber =
                                    currentDevice.ReferencedDevice.OfflineData.ShellInformationData
                                        .SerialNumber,
                                ShellVersion =
                                    currentDevice.ReferencedDevice.OfflineData.ShellInformationData
                                        .ShellVersion,
                                RequiredLicense = neededLicense
                            };
                            foreach (string licKey in currentDevice.ReferencedDevice.OfflineData.ShellInformationData.LicenseKeys)
                            {
                                var licType = this.GetLicenseTypeFormKey(licKey, currentDevice.ReferencedDevice.OfflineData.ShellInformationData.ShellVersion);
                                // HasFlag is true only when every bit of neededLicense is set in
                                // licType; a key whose information carries an error code fills no
                                // row. The break keeps the first matching key. If no key matches,
                                // LicenseKey is left unset for the user to enter. One key may fill
                                // several needed rows.
                                if ((licType & LicenseInfoEnum.ErrorMask) == 0 && licType.HasFlag(neededLicense))
                                {
                                    Log.Debug(this, string.Format("Found compatible License for {0} => {1}", neededLicense, licType));
                                    newLicenseItem.LicenseKey = licKey;
                                    break;
                                }
                            }

                            newLicenseItem.PropertyChanged += LicenseList_OnPropertyChanged;
                            newLicenseItem.ValidateLicenseItem(this.AllLicenses);
                            this.AllLicenses.Add(newLicenseItem);
                        });
                }

                foreach (string licKey in currentDevice.ReferencedDevice.OfflineData.ShellInformationData.LicenseKeys)
                {
                    // Needed rows may have no key.
                    if (!this.AllLicenses.Any(item => string.Equals(item.DeviceName, currentDevice.ReferencedDevice.HostName, StringComparison.CurrentCultureIgnoreCase)
                                                      && string.Equals(item.SerialNumber, currentDevice.ReferencedDevice.OfflineData.ShellInformationData.SerialNumber, StringComparison.CurrentCultureIgnoreCase)
                                                      && string.Equals(item.LicenseKey, licKey, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        var key = this.GetLicenseTypeFormKey(licKey, currentDevice.ReferencedDevice.OfflineData.ShellInformationData.ShellVersion);
                        // Clears NoLic so the extra row requires only the license bits the key
                        // actually carries.
                        key = key & ~LicenseInfoEnum.NoLic;

                        var newLicenseItem = new LicenseItem
                        {
                            DeviceName = currentDevice.ReferencedDevice.HostName,
                            SerialNumber = currentDevice.ReferencedDevice.OfflineData.ShellInformationData.SerialNumber,
                            ShellVersion = currentDevice.ReferencedDevice.OfflineData.ShellInformationData.ShellVersion,
                            LicenseKey = licKey,
                            RequiredLicense = key
                        };

                        newLicenseItem.PropertyChanged += LicenseList_OnPropertyChanged;
                        newLicenseItem.ValidateLicenseItem(this.AllLicenses);
                        this.AllLicenses.Add(newLicenseItem);
                    }
                }
            }

            this.AllLicenses.ForEach(x => x.ValidateLicenseItem(this.AllLicenses));
        }

        /// <summary>
        /// shellVersion must parse as System.Version, e.g. "4.2.1". Null or malformed text throws.
        /// </summary>
        private LicenseInfoEnum GetLicenseTypeFormKey(string key, string shellVersion)
        {
            return LicenseInformationService.GetLicenseInformation(key, new System.Version(shellVersion));
        }

        /// <summary>
        /// Always contains VisuNeth. Encoder and VisuNetc are added when a selected profile's type
        /// matches a source-device profile type whose RequiredLicense has that flag. The set holds
        /// each license once, however many profiles need it.
        /// </summary>
        private HashSet<LicenseInfoEnum> GetNeededLicenses()
        {
            HashSet<LicenseInfoEnum> neededLicenses = new HashSet<LicenseInfoEnum>();

            //Add base license
            neededLicenses.Add(LicenseInfoEnum.VisuNeth);

            foreach (var profile in this.model.SelectedProfiles)
            {
                foreach (var profileType in this.model.GoldenMaster.ReferencedDevice.OfflineData.ShellInformationData.AvailableProfileTypes2)
                {
                    if (string.Equals(profile.ReferencedProfile.Type, profileType.Type, StringComparison.OrdinalIgnoreCase))
                    {
                        if (((LicenseInfoEnum)profileType.RequiredLicense).HasFlag(LicenseInfoEnum.Encoder))
                        {
                            neededLicenses.Add(LicenseInfoEnum.Encoder);
                        }

                        if (((LicenseInfoEnum)profileType.RequiredLicense).HasFlag(LicenseInfoEnum.VisuNetc))
                        {
                            neededLicenses.Add(LicenseInfoEnum.VisuNetc);
                        }
                    }
                }
            }

            return neededLicenses;
        }

        /// <summary>
        /// Replaces each target's LicenseKeys with the keys of the rows whose serial number
        /// matches, in list order: needed licenses first, then extra keys. Rows are matched by
        /// serial only, not host name.
        /// </summary>
        private void SetNewLicenses()
        {
            foreach (CloneDeviceItem currentDevice in this.model.SelectedDevicesForCloningNewConfig)
            {
                currentDevice.ReferencedDevice.OfflineData.ShellInformationData.LicenseKeys = null;
                List<LicenseItem> newLicenseList = new List<LicenseItem>();
                this.AllLicenses.Where(x => string.Equals(currentDevice.ReferencedDevice.OfflineData.ShellInformationData.SerialNumber, x.SerialNumber, StringComparison.OrdinalIgnoreCase)).ForEach(x => newLicenseList.Add(x));
                currentDevice.ReferencedDevice.OfflineData.ShellInformationData.LicenseKeys = newLicenseList.Select(x => x.LicenseKey).ToArray();
            }
        }

        #region WizardCommand implementatiom

        /// <summary>
        /// Blocks Next while any row has a validation error, and before OnLoaded has set the model.
        /// </summary>
        public bool CanGoForward => !this.AllLicenses.Any(x => x.ValidationError != LicenseItemValidationError.NoError) && this.model != null;

        public new void OnGoForward(System.ComponentModel.CancelEventArgs e)
        {
            // Normally the wizzard is forwarded. Abort wizzard forwarding be setting e.Cancel to true!
        }

        public bool CanGoBack => this.model != null;

        public new void OnGoBack(System.ComponentModel.CancelEventArgs e)
        {
            // Normally the wizzard goes back. Abort going back by setting e.Cancel to true!
        }

        #endregion
    }
}
