/*
 * Edits one selected profile per page visit, across all target devices. The model keeps two lists
 * of profile GUIDs. Moving forward takes the first unedited GUID, and moving back takes the last
 * edited one. Leaving the page pushes the current GUID onto the opposite list, so repeated Next
 * and Back presses walk through the profiles in order. On load, column visibility comes from the
 * golden master's copy of the profile. One row is built for each matching profile on the target
 * devices, and leaving in either direction writes the rows back through ApplySettings.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetCC4.Wizards.CloneDevice.Model;

namespace VisuNetCC4.Wizards.CloneDevice.Pages
{
    public class EditProfilePageViewModel : PageViewModelBase, ISupportWizardNextCommand, ISupportWizardBackCommand
    {
        private CloneDeviceModel model;
        public ObservableCollection<CloneDeviceProfileItem> CloneDeviceProfileItems { get; } = new ObservableCollection<CloneDeviceProfileItem>();
        private string wizardTitle = string.Empty;
        private bool showUserName = true;
        private bool showPassword = true;
        private bool showPort = true;
        private Geometry icon;

        public EditProfilePageViewModel()
        {
            this.ShowBackButton = true;
            this.ShowNextButton = true;
            this.ShowCancelButton = true;
        }

        private string CurrentProfileGuid { get; set; }
        private ProfileItem CurrentProfile { get; set; }

        public string WizardTitle
        {
            get => this.wizardTitle;
            set => this.SetProperty(ref this.wizardTitle, value, () => this.WizardTitle);
        }

        public Geometry Icon
        {
            get => this.icon;
            set => this.SetProperty(ref this.icon, value, () => this.Icon);
        }

        public bool ShowUserName
        {
            get => this.showUserName;
            set => this.SetProperty(ref this.showUserName, value, () => this.ShowUserName);
        }

        public bool ShowPassword
        {
            get => this.showPassword;
            set => this.SetProperty(ref this.showPassword, value, () => this.ShowPassword);
        }

        public bool ShowPort
        {
            get => this.showPort;
            set => this.SetProperty(ref this.showPort, value, () => this.ShowPort);
        }

        public override void OnLoaded()
        {
            this.model = ((CloneDeviceWizardViewModel)this.Parent).CloneDeviceModel;
            // Arriving by Next takes the next unedited GUID from the front. Arriving by Back, or
            // with nothing left unedited, reopens the most recently edited GUID. If both lists are
            // empty, CurrentProfileGuid keeps whatever value it already holds.
            if (this.Parent.LastDirectionNext && this.model.NotEditedProfiles.Count > 0)
            {
                this.CurrentProfileGuid = this.model.NotEditedProfiles[0];
                this.model.NotEditedProfiles.Remove(this.CurrentProfileGuid);
            }
            else if (this.model.EditedProfiles.Any())
            {
                // Example: with EditedProfiles [A, B], pressing Back on the page after B reopens B
                // and leaves [A].
                this.CurrentProfileGuid = this.model.EditedProfiles[this.model.EditedProfiles.Count - 1];
                this.model.EditedProfiles.Remove(this.CurrentProfileGuid);
            }

            // Single throws unless exactly one selected profile has this GUID (case ignored), so
            // every queued GUID must also be in SelectedProfiles.
            this.CurrentProfile = this.model.SelectedProfiles.Where(x => string.Equals(x.ReferencedProfile.Guid, this.CurrentProfileGuid, StringComparison.OrdinalIgnoreCase)).Single();

            this.WizardTitle = string.Format("{0} - {1}", "Edit Profile", this.CurrentProfile?.ReferencedProfile?.Name);
            this.Icon = this.CurrentProfile.Icon;

            // Port, user name and password columns follow the golden master's copy of the profile,
            // not the target devices' copies.
            this.UpdateTableColumns(this.CurrentProfile);

            // Rows are rebuilt on every load. A target device with no profile of this GUID gets no
            // row, and one with several gets several.
            this.CloneDeviceProfileItems.Clear();
            foreach (var item in this.model.SelectedDevicesForCloningNewConfig)
            {
                foreach (var profileInfo in item.ReferencedDevice.OfflineData.ShellInformationData.ProfilesInfo)
                {
                    if (string.Equals(profileInfo.Guid, this.CurrentProfileGuid, StringComparison.OrdinalIgnoreCase))
                    {
                        CloneDeviceProfileItems.Add(CloneDeviceProfileItem.Create(profileInfo, item.ReferencedDevice));
                    }
                }
            }
        }

        public override void OnInternalNext(object sender, EventArgs eventArgs)
        {
            // Rows are written back before the GUID goes to the end of EditedProfiles, where the
            // next Back will pick it up.
            this.SetProfileInfos();
            this.model.EditedProfiles.Add(this.CurrentProfileGuid);
        }

        public override void OnInternalBack(object sender, EventArgs eventArgs)
        {
            this.SetProfileInfos();
            // Putting the GUID back at the front makes it the next one taken when the user moves
            // forward again.
            this.model.NotEditedProfiles.Insert(0, this.CurrentProfileGuid);
        }

        #region Profiles
        private void UpdateTableColumns(ProfileItem profile)
        {
            var goldenMasterProfileItem = CloneDeviceProfileItem.Create(profile, this.model.GoldenMaster.ReferencedDevice);

            this.ShowPort = goldenMasterProfileItem.HasPort;
            this.ShowUserName = goldenMasterProfileItem.HasUserName;
            this.ShowPassword = goldenMasterProfileItem.HasPassword;
        }

        private void SetProfileInfos()
        {
            this.CloneDeviceProfileItems.ForEach(x => x.ApplySettings());
        }
        #endregion

        #region WizardCommand implementatiom

        /// <summary>
        /// Both commands stay disabled until OnLoaded has set the model and chosen a GUID.
        /// </summary>
        public bool CanGoForward => this.CurrentProfileGuid != null && this.model != null;

        public new void OnGoForward(System.ComponentModel.CancelEventArgs e)
        {
            // Normally the wizzard is forwarded. Abort wizzard forwarding be setting e.Cancel to true!
        }

        public bool CanGoBack => this.CurrentProfileGuid != null && this.model != null;

        public new void OnGoBack(System.ComponentModel.CancelEventArgs e)
        {
            // Normally the wizzard goes back. Abort going back by setting e.Cancel to true!
        }
        #endregion
    }
}
