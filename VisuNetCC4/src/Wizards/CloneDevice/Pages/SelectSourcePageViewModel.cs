/*
 * Lets the user choose whether the golden master's device settings, its profiles or both are
 * cloned, while showing that source device's host name, description, addresses, shell version and
 * serial. OnLoaded reads the wizard's shared CloneDeviceModel and copies its two flags and the
 * golden master's details into bindable properties. OnInternalNext and OnInternalBack write the
 * flags back. On Next the parent wizard's profile pages are rebuilt to match the profile flag, so
 * later pages follow this choice.
 */
using DevExpress.Mvvm;
using System;
using System.ComponentModel;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.CloneDevice.Model;
using VisuNetCC4.Wizards.Upload.Models;

namespace VisuNetCC4.Wizards.CloneDevice.Pages
{
    public class SelectSourcePageViewModel : PageViewModelBase, ISupportWizardNextCommand
    {
        /// <summary>
        /// Shared wizard state taken from the parent on load; it stays null until OnLoaded runs,
        /// which keeps CanGoForward false.
        /// </summary>
        private CloneDeviceModel model;

        private bool isCloneDeviceSettingsEnabled = true;

        private bool isCloneProfilesEnabled = true;

        private string hostName;

        private string description;

        private string firstIP;

        private string secondIP;

        private string lanroLinVersion;

        private string serialNumber;

        public SelectSourcePageViewModel()
        {
            ShowBackButton = true;
            ShowNextButton = true;
            ShowCancelButton = true;
        }

        public bool IsCloneDeviceSettingsEnabled
        {
            get => isCloneDeviceSettingsEnabled;
            set => SetProperty(ref isCloneDeviceSettingsEnabled, value, nameof(IsCloneDeviceSettingsEnabled));
        }

        public bool IsCloneProfilesEnabled
        {
            get => isCloneProfilesEnabled;
            set => SetProperty(ref isCloneProfilesEnabled, value, nameof(IsCloneProfilesEnabled));
        }

        public string HostName
        {
            get => hostName;
            set => SetProperty(ref hostName, value, nameof(HostName));
        }

        public string Description
        {
            get => description;
            set => SetProperty(ref description, value, nameof(Description));
        }

        public string FirstIP
        {
            get => firstIP;
            set => SetProperty(ref firstIP, value, nameof(FirstIP));
        }

        public string SecondIP
        {
            get => secondIP;
            set => SetProperty(ref secondIP, value, nameof(SecondIP));
        }

        public string LanroLinVersion
        {
            get => lanroLinVersion;
            set => SetProperty(ref lanroLinVersion, value, nameof(LanroLinVersion));
        }

        public string SerialNumber
        {
            get => serialNumber;
            set => SetProperty(ref serialNumber, value, nameof(SerialNumber));
        }

        /// <summary>
        /// Writes the two flags back to the shared model; Next and Back both call it so the choice
        /// survives leaving the page in either direction.
        /// </summary>
        private void UpdateModel()
        {
            model.IsCloneDeviceSettingsEnabled = IsCloneDeviceSettingsEnabled;
            model.IsCloneProfilesEnabled = IsCloneProfilesEnabled;
        }

        public override void OnLoaded()
        {
            // The cast assumes the page is hosted by CloneDeviceWizardViewModel and throws
            // InvalidCastException otherwise.
            model = ((CloneDeviceWizardViewModel)Parent).CloneDeviceModel;

            IsCloneDeviceSettingsEnabled = model.IsCloneDeviceSettingsEnabled;
            IsCloneProfilesEnabled = model.IsCloneProfilesEnabled;

            HostName = model.GoldenMaster.ReferencedDevice.HostName;
            Description = model.GoldenMaster.Description;
            FirstIP = model.GoldenMaster.FirstIp;
            SecondIP = model.GoldenMaster.SecondIp;
            LanroLinVersion = model.GoldenMaster.ShellVersion;
            SerialNumber = model.GoldenMaster.Serial;
        }

        public override void OnInternalNext(object sender, EventArgs eventArgs)
        {
            // The flags reach the model before the page list is rebuilt; profile-selection pages
            // from an earlier pass are removed before one is added again, so pressing Next after
            // going back does not keep adding pages.
            UpdateModel();
            ((CloneDeviceWizardViewModel)Parent).RemovePages(typeof(SelectProfilePageView));

            if (IsCloneProfilesEnabled)
            {
                ((CloneDeviceWizardViewModel)Parent).AddSelectProfilePages(1);
            }
            else
            {
                // No profile is cloned, so none is edited or needs a licence: the edit pages and the
                // selection of an earlier pass go as well.
                ((CloneDeviceWizardViewModel)Parent).RemovePages(typeof(EditProfilePageView));
                // With the list empty, SetProfilesToEdit on the target page has nothing to record.
                model.SelectedProfiles.Clear();
            }
        }

        public override void OnInternalBack(object sender, EventArgs eventArgs)
        {
            UpdateModel();
        }

        /// <summary>
        /// Next needs the model loaded and at least one kind of cloning chosen; with both toggles
        /// off there is nothing to copy to the targets.
        /// </summary>
        public bool CanGoForward => model != null && (IsCloneProfilesEnabled || IsCloneDeviceSettingsEnabled);

        /// <summary>
        /// Left empty, so it never cancels the move forward.
        /// </summary>
        public void OnGoForward(CancelEventArgs e)
        {
        }
    }
}
