/*
 * Lets the user choose which golden-master profiles to clone. On load, the page mirrors the
 * model's profile lists. On the first load, when the model holds no profiles yet, it builds
 * ProfileItem entries from the golden master's profile info and stores them in the model. Later
 * visits then reuse the same objects that the saved selection refers to. Leaving the page in
 * either direction copies the selection to the model, and Next also rebuilds the edit pages so
 * there is one for each selected profile.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using VisuNetCC4.Properties;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetCC4.Wizards.CloneDevice.Model;
using VisuNetServiceContracts;

namespace VisuNetCC4.Wizards.CloneDevice.Pages
{
    public class SelectProfilesPageViewModel : PageViewModelBase, ISupportWizardNextCommand
    {
        private CloneDeviceModel model;

        public ObservableCollection<ProfileItem> AllGoldenMasterProfiles { get; } = new ObservableCollection<ProfileItem>();

        public ObservableCollection<ProfileItem> SelectedProfiles { get; } = new ObservableCollection<ProfileItem>();

        public SelectProfilesPageViewModel()
        {
            this.ShowBackButton = true;
            this.ShowNextButton = true;
            this.ShowCancelButton = true;
        }

        private void UpdateModel()
        {
            // Clearing first replaces the model's selection instead of merging with it, so
            // profiles deselected here drop out of the model.
            this.model.SelectedProfiles.Clear();
            this.SelectedProfiles.ForEach(x => this.model.SelectedProfiles.Add(x));
        }

        public override void OnLoaded()
        {
            this.model = ((CloneDeviceWizardViewModel)this.Parent).CloneDeviceModel;

            this.AllGoldenMasterProfiles.Clear();
            if (this.model.AllGoldenMasterProfiles.Count > 0)
            {
                this.model.AllGoldenMasterProfiles.ForEach(x => this.AllGoldenMasterProfiles.Add(x));
            }
            else
            {
                // Cache the newly built items in the model so the next load takes the first branch
                // and keeps the same instances.
                this.model.GoldenMaster.ReferencedDevice.OfflineData.ShellInformationData.ProfilesInfo.ForEach(x => this.AllGoldenMasterProfiles.Add(ProfileItem.Create(x)));
                this.model.AllGoldenMasterProfiles.Clear();
                this.AllGoldenMasterProfiles.ForEach(x => this.model.AllGoldenMasterProfiles.Add(x));
            }

            this.SelectedProfiles.Clear();
            if (this.model.SelectedProfiles.Count > 0)
            {
                this.model.SelectedProfiles.ForEach(x => this.SelectedProfiles.Add(x));
            }
        }

        public override void OnInternalNext(object sender, EventArgs eventArgs)
        {
            // The model is updated first, because the edit pages read SelectedProfiles. Old edit
            // pages are removed before new ones are added, so their count matches the current
            // selection.
            this.UpdateModel();
            ((CloneDeviceWizardViewModel)this.Parent).RemovePages(typeof(EditProfilePageView));
            ((CloneDeviceWizardViewModel)this.Parent).AddEditProfilePages(this.SelectedProfiles.Count);
        }

        public override void OnInternalBack(object sender, EventArgs eventArgs)
        {
            this.UpdateModel();
        }

        #region WizardCommand implementatiom

        /// <summary>
        /// Next is allowed once the model is set, even with an empty selection.
        /// </summary>
        public bool CanGoForward => this.model != null;

        public new void OnGoForward(System.ComponentModel.CancelEventArgs e)
        {
            // Normally the wizzard is forwarded. Abort wizzard forwarding be setting e.Cancel to true!
        }

        #endregion
    }
}
