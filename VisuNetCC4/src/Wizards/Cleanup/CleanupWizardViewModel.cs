using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.Cleanup.Models;
using VisuNetCC4.Wizards.Cleanup.Pages;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Pages;

namespace VisuNetCC4.Wizards.Cleanup
{
    /// <summary>
    /// A wizard that starts the disk cleanup on those of the selected devices that are online and
    /// support it.
    /// </summary>
    public class CleanupWizardViewModel : WizardViewModel
    {
        public CleanupWizardViewModel(List<XmlRMDevice> selectedRms) : base(selectedRms)
        {
            // PageCategory values below index into these steps.
            this.WizardCategorySteps.Add("Target Devices");
            this.WizardCategorySteps.Add("Summary");
            this.WizardCategorySteps.Add("Cleanup");

            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(CleanupSelectTargetDevicePageView), PageCategory = 0 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SummaryPageView), PageCategory = 1 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(TaskRunnerPageView), PageCategory = 2 });

            this.RefreshActionModel();
        }

        public override void RefreshActionModel()
        {
            this.ActionModel = new ActionCleanupModel(this.OriginalTargetDevices, "Cleanup");
        }
    }
}
