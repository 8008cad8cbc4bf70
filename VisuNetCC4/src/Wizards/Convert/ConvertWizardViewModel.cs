using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.Convert.Models;
using VisuNetCC4.Wizards.Convert.Pages;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Pages;

namespace VisuNetCC4.Wizards.Convert
{
    /// <summary>
    /// A wizard that converts the project's settings of a device to the service version the device
    /// runs now.
    /// </summary>
    public class ConvertWizardViewModel : WizardViewModel
    {
        public ConvertWizardViewModel(List<XmlRMDevice> selectedRms) : base(selectedRms)
        {
            // PageCategory values below index into these steps.
            this.WizardCategorySteps.Add("Licences");
            this.WizardCategorySteps.Add("Summary");
            this.WizardCategorySteps.Add("Convert");

            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(ConvertAddLicensePageView), PageCategory = 0 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(ConvertSummaryPageView), PageCategory = 1 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(TaskRunnerPageView), PageCategory = 2 });

            this.RefreshActionModel();
        }

        public override void RefreshActionModel()
        {
            this.ActionModel = new ActionConvertModel(this.OriginalTargetDevices, "Convert Settings");
        }
    }
}
