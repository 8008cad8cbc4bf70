/*
 * Sets up the firmware update wizard: three named steps, three pages mapped to them in the order
 * they are added, and an action model built from the devices the wizard started with.
 */
using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.FirmwareUpdate.Models;
using VisuNetCC4.Wizards.FirmwareUpdate.Pages;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Pages;

namespace VisuNetCC4.Wizards.FirmwareUpdate
{
    /// <summary>
    /// A wizard that updates the firmware of the selected devices from an update file.
    /// </summary>
    public class FirmwareUpdateWizardViewModel : WizardViewModel
    {
        public FirmwareUpdateWizardViewModel(List<XmlRMDevice> selectedRms) : base(selectedRms)
        {
            // PageCategory values below index into these steps.
            this.WizardCategorySteps.Add("Update File");
            this.WizardCategorySteps.Add("Summary");
            this.WizardCategorySteps.Add("Update");

            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SelectFirmwareFilePageView), PageCategory = 0 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SummaryPageView), PageCategory = 1 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(TaskRunnerPageView), PageCategory = 2 });

            // This call comes last so that ActionModel exists before any page loads. Calling
            // RefreshActionModel again replaces the model, and any choices held in the old one,
            // with a fresh one for OriginalTargetDevices.
            this.RefreshActionModel();
        }

        public override void RefreshActionModel()
        {
            this.ActionModel = new ActionFirmwareUpdateModel(this.OriginalTargetDevices, "Firmware Update");
        }
    }
}
