/*
 * Sets up a four-step wizard that uploads a theme of wallpaper or logo images to the devices
 * passed in. The constructor sets the dialog size, fills the category captions and the page list,
 * and builds the action model. The order of these calls matters: each page's PageCategory is a
 * zero-based index into the captions added just before.
 */
using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Pages;
using VisuNetCC4.Wizards.Theme.Models;
using VisuNetCC4.Wizards.Theme.Pages;

namespace VisuNetCC4.Wizards.Theme
{
    public class ThemeWizardViewModel : WizardViewModel
    {
        public ThemeWizardViewModel(List<XmlRMDevice> selectedRms) : base(selectedRms)
        {
            // These values replace the base default size of 700 by 400.
            this.WizardWidth = 1000;
            this.WizardHeight = 600;

            this.LoadWizardCategorySteps();
            this.LoadWizardPageList();

            this.RefreshActionModel();
        }

        private void LoadWizardCategorySteps()
        {
            this.WizardCategorySteps.Add("Target Devices");
            this.WizardCategorySteps.Add("Select Images");
            this.WizardCategorySteps.Add("Summary");
            this.WizardCategorySteps.Add("Upload");
        }

        private void LoadWizardPageList()
        {
            // Categories 0 to 3 match the four captions in the order they were added. A page given
            // category 4 would point past them.
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(ThemeSelectTargetDevicePageView), PageCategory = 0 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SelectWallpaperLogoFilePageView), PageCategory = 1 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SummaryPageView), PageCategory = 2 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(TaskRunnerPageView), PageCategory = 3 });
        }

        public override void RefreshActionModel()
        {
            // The model is built from OriginalTargetDevices, which the base constructor has
            // already copied from selectedRms. It is not built from WorkingCopyTargetDevices.
            this.ActionModel = new ActionThemeModel(this.OriginalTargetDevices, "Theme");
        }
    }
}
