/*
 * Shows the new per-target configurations built on the previous page and, when the golden master
 * supports it, lets the user enter a factory reset password for each. On load it reads the golden
 * master's capabilities to decide which password fields are shown, and lists the items from
 * model.SelectedDevicesForCloningNewConfig. On Next each entered factory reset password is salted
 * and hashed into that device's security settings. These are the same items whose devices the
 * upload action holds.
 */
using DevExpress.Mvvm;
using LanroLin.FactoryReset.Shared.Services;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Wizards.CloneDevice.Model;

namespace VisuNetCC4.Wizards.CloneDevice.Pages
{
    public class SetPasswordPageViewModel : PageViewModelBase, ISupportWizardNextCommand, ISupportWizardBackCommand
    {
        private CloneDeviceModel model;
        private bool showDesktopSharingPassword;
        private bool showFactoryResetPassword;

        public ObservableCollection<CloneDeviceItem> Devices { get; } = new ObservableCollection<CloneDeviceItem>();

        public SetPasswordPageViewModel()
        {
            ShowBackButton = true;
            ShowNextButton = true;
            ShowCancelButton = true;
        }

        public bool ShowDesktopSharingPassword
        {
            get => showDesktopSharingPassword; set => SetProperty(ref showDesktopSharingPassword, value, nameof(ShowDesktopSharingPassword));
        }

        public bool ShowFactoryResetPassword
        {
            get => showFactoryResetPassword; set => SetProperty(ref showFactoryResetPassword, value, nameof(ShowFactoryResetPassword));
        }

        public override void OnLoaded()
        {
            model = ((CloneDeviceWizardViewModel)Parent).CloneDeviceModel;

            ShowDesktopSharingPassword = model.GoldenMaster.ReferencedDevice.OfflineData.Capabilities.SupportDesktopSharingPasswordSetting();

            ShowFactoryResetPassword = model.GoldenMaster.ReferencedDevice.OfflineData.Capabilities.SupportsFactoryResetPassword();

            // The list is rebuilt on each load so it follows the latest run of the target page.
            Devices.Clear();

            model.SelectedDevicesForCloningNewConfig.ForEach(x => Devices.Add(x));
        }

        /// <summary>
        /// Skips a device whose entry is still the placeholder or is marked as having an error.
        /// GenerateSalt is called once per device, so two devices given the same password do not
        /// share a salt.
        /// </summary>
        private void SetFactoryResetPassword()
        {
            foreach (var device in Devices)
            {
                if (device.FactoryResetPassword != CloneDeviceItem.PLACE_HOLDER && device.FactoryResetPasswordHasError == false)
                {
                    var salt = FactoryResetPasswordService.GenerateSalt();
                    var hashedPassword = FactoryResetPasswordService.HashPassword(device.FactoryResetPassword, salt);

                    // When any part of the path to the security settings is missing, only an error
                    // is logged and that device keeps its previous values.
                    if (device.ReferencedDevice != null && device.ReferencedDevice.OfflineData != null && device.ReferencedDevice.OfflineData.ShellInformationData != null && device.ReferencedDevice.OfflineData.ShellInformationData.SecuritySettings != null)
                    {
                        device.ReferencedDevice.OfflineData.ShellInformationData.SecuritySettings.FactoryResetSalt = salt;
                        device.ReferencedDevice.OfflineData.ShellInformationData.SecuritySettings.FactoryResetPassword = hashedPassword;
                    }
                    else
                    {
                        Log.Error(this, "Could not set the factory reset password. Device Property was null.", null);
                    }
                }
            }
        }

        public override void OnInternalNext(object sender, EventArgs eventArgs)
        {
            // Hashes are written only when the factory reset fields were shown; otherwise the
            // configurations pass on unchanged.
            if (ShowFactoryResetPassword)
            {
                SetFactoryResetPassword();
            }
        }

        /// <summary>
        /// Next needs the page to be loaded and, when factory reset passwords are shown, no device
        /// with a password error; a hidden field never blocks it.
        /// </summary>
        public bool CanGoForward
        {
            get
            {
                if (model == null)
                {
                    return false;
                }

                if (ShowFactoryResetPassword)
                {
                    if (Devices.Any(x => x.FactoryResetPasswordHasError))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public void OnGoForward(CancelEventArgs e)
        {
        }

        public bool CanGoBack => model != null;

        public void OnGoBack(CancelEventArgs e)
        {
        }
    }
}
