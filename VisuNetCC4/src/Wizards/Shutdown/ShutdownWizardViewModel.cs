/*
 * Sets up the shut-down wizard. It has no options page, so the summary sits in step 0 and the task
 * runner in step 1.
 */
using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Pages;
using VisuNetCC4.Wizards.Shutdown.Models;

namespace VisuNetCC4.Wizards.Shutdown
{
    /// <summary>
    /// A wizard that shuts the selected devices down.
    /// </summary>
    public class ShutdownWizardViewModel : WizardViewModel
    {
        public ShutdownWizardViewModel(List<XmlRMDevice> selectedRms) : base(selectedRms)
        {
            // PageCategory values below index into these steps.
            this.WizardCategorySteps.Add("Summary");
            this.WizardCategorySteps.Add("Shut Down");

            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SummaryPageView), PageCategory = 0 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(TaskRunnerPageView), PageCategory = 1 });

            this.RefreshActionModel();
        }

        public override void RefreshActionModel()
        {
            // Replaces ActionModel with a fresh ActionShutdownModel for the original devices. It
            // runs from the constructor so that the model exists before the first page.
            this.ActionModel = new ActionShutdownModel(this.OriginalTargetDevices, "Shut Down");
        }
    }
}
