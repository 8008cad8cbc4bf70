/*
 * Sets up the restart wizard: an options page, a summary and a task runner, each tied by
 * PageCategory to one of three named steps, with an action model built from the starting devices.
 */
using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Pages;
using VisuNetCC4.Wizards.Restart.Models;
using VisuNetCC4.Wizards.Restart.Pages;

namespace VisuNetCC4.Wizards.Restart
{
    /// <summary>
    /// A wizard that restarts the selected devices, optionally switching their write protection.
    /// </summary>
    public class RestartWizardViewModel : WizardViewModel
    {
        public RestartWizardViewModel(List<XmlRMDevice> selectedRms) : base(selectedRms)
        {
            // PageCategory values below index into these steps.
            this.WizardCategorySteps.Add("Options");
            this.WizardCategorySteps.Add("Summary");
            this.WizardCategorySteps.Add("Restart");

            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SelectRestartOptionPageView), PageCategory = 0 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SummaryPageView), PageCategory = 1 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(TaskRunnerPageView), PageCategory = 2 });

            this.RefreshActionModel();
        }

        public override void RefreshActionModel()
        {
            // Each call makes a new ActionRestartModel over OriginalTargetDevices, dropping
            // whatever the previous model held. The constructor calls it last so that the pages
            // find a model.
            this.ActionModel = new ActionRestartModel(this.OriginalTargetDevices, "Restart");
        }
    }
}
