using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.CloneDevice.Model;
using VisuNetCC4.Wizards.CloneDevice.Pages;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Pages;

namespace VisuNetCC4.Wizards.CloneDevice
{
    /// <summary>
    /// A wizard that clones the settings and profiles of one device, the golden master, to other
    /// devices of the project. The target page builds a new configuration per target and sets the
    /// action model that uploads them.
    /// </summary>
    public class CloneDeviceWizardViewModel : WizardViewModel
    {
        // PageCategory values, indexes into WizardCategorySteps.
        private const int ProfilesCategory = 2;
        private const int EditProfilesCategory = 5;

        /// <summary>
        /// The first device is the golden master.
        /// </summary>
        public CloneDeviceWizardViewModel(List<XmlRMDevice> selectedRms) : base(selectedRms)
        {
            this.WizardWidth = 1000;
            this.WizardHeight = 600;

            this.CloneDeviceModel = new CloneDeviceModel(new CloneDeviceItem(selectedRms[0]));
            this.LoadWizardCategorySteps();
        }

        public CloneDeviceModel CloneDeviceModel { get; }

        private void LoadWizardCategorySteps()
        {
            this.WizardCategorySteps.Add("Start");
            this.WizardCategorySteps.Add("Source");
            this.WizardCategorySteps.Add("Profiles");
            this.WizardCategorySteps.Add("Settings");
            this.WizardCategorySteps.Add("Targets");
            this.WizardCategorySteps.Add("Edit Profiles");
            this.WizardCategorySteps.Add("Passwords");
            this.WizardCategorySteps.Add("Licences");
            this.WizardCategorySteps.Add("Summary");
            this.WizardCategorySteps.Add("Clone");
        }

        /// <summary>
        /// The profile pages are added by the source page (the profile selection) and the profile
        /// selection page (one edit page per profile).
        /// </summary>
        private void LoadWizardPageList()
        {
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(StartCloneDevicePageView), PageCategory = 0 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SelectSourcePageView), PageCategory = 1 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(CopiedSourceDeviceSettingsPageView), PageCategory = 3 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SelectTargetDeviceForCloningPageView), PageCategory = 4 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SetPasswordPageView), PageCategory = 6 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(AddLicensesPageView), PageCategory = 7 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SummaryPageView), PageCategory = 8 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(TaskRunnerPageView), PageCategory = 9 });
        }

        /// <summary>
        /// The pages are WPF views, so they are listed when the wizard's view loads, not when the
        /// wizard is made: the wizard and its model can be made where WPF is missing.
        /// </summary>
        internal override void OnLoaded()
        {
            if (this.WizardPageList.Count == 0)
            {
                this.LoadWizardPageList();
            }

            base.OnLoaded();
        }

        /// <summary>
        /// Adds the profile selection after the source page.
        /// </summary>
        public void AddSelectProfilePages(int pagesCount)
        {
            this.AddPages(pagesCount, typeof(SelectProfilePageView), ProfilesCategory, typeof(SelectSourcePageView));
        }

        /// <summary>
        /// Adds the profile edit pages after the target page, which builds the configurations they
        /// edit.
        /// </summary>
        public void AddEditProfilePages(int pagesCount)
        {
            this.AddPages(pagesCount, typeof(EditProfilePageView), EditProfilesCategory, typeof(SelectTargetDeviceForCloningPageView));
        }
    }
}
