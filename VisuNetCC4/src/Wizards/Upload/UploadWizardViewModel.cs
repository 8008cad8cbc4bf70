/*
 * Sets up an upload wizard with a summary page and then the task runner page, and gives it an
 * upload action model for the devices it was opened with.
 */
using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Pages;
using VisuNetCC4.Wizards.Upload.Models;

namespace VisuNetCC4.Wizards.Upload
{
    /// <summary>
    /// A wizard that uploads the project's settings to the selected devices.
    /// </summary>
    public class UploadWizardViewModel : WizardViewModel
    {
        public UploadWizardViewModel(List<XmlRMDevice> selectedRms) : base(selectedRms)
        {
            // PageCategory values below index into these steps.
            this.WizardCategorySteps.Add("Summary");
            this.WizardCategorySteps.Add("Upload");

            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SummaryPageView), PageCategory = 0 });
            // The task runner page comes last because showing it starts the tasks and it allows no
            // way back.
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(TaskRunnerPageView), PageCategory = 1 });

            this.RefreshActionModel();
        }

        /// <summary>
        /// Each call replaces the action model with a new one built from the original target
        /// devices.
        /// </summary>
        public override void RefreshActionModel()
        {
            this.ActionModel = new ActionUploadModel(this.OriginalTargetDevices, "Upload Settings");
        }
    }
}
