using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.Download.Models;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Pages;

namespace VisuNetCC4.Wizards.Download
{
    /// <summary>
    /// A wizard that replaces the project's settings of the selected devices with their own.
    /// </summary>
    public class DownloadWizardViewModel : WizardViewModel
    {
        public DownloadWizardViewModel(List<XmlRMDevice> selectedRms) : base(selectedRms)
        {
            // PageCategory values below index into these steps.
            this.WizardCategorySteps.Add("Summary");
            this.WizardCategorySteps.Add("Download");

            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SummaryPageView), PageCategory = 0 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(TaskRunnerPageView), PageCategory = 1 });

            this.RefreshActionModel();
        }

        public override void RefreshActionModel()
        {
            this.ActionModel = new ActionDownloadModel(this.OriginalTargetDevices, "Download Settings");
        }
    }
}
