using System.Collections.Generic;
using LanroLin.FactoryReset.Shared.Models.AutoRunScript;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.ApplyImage.Pages;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Models.FactoryReset;
using VisuNetCC4.Wizards.General.Pages;

namespace VisuNetCC4.Wizards.ApplyImage
{
    /// <summary>
    /// A wizard that applies an image from a network share to each selected device: every device
    /// gets an autorun script with the share, its credentials and the device's image, and restarts
    /// into its factory reset to apply it.
    /// </summary>
    public class ApplyImageWizardViewModel : WizardViewModel, IAutoRunScriptWizardViewModel
    {
        public ApplyImageWizardViewModel(List<XmlRMDevice> selectedRms) : base(selectedRms)
        {
            // The image page compares the device and the image side by side.
            this.WizardWidth = 1000;
            this.WizardHeight = 600;

            // PageCategory values below index into these steps.
            this.WizardCategorySteps.Add("Start");
            this.WizardCategorySteps.Add("Network Share");
            this.WizardCategorySteps.Add("Image");
            this.WizardCategorySteps.Add("Summary");
            this.WizardCategorySteps.Add("Apply Image");

            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(StartApplyImagePageView), PageCategory = 0 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(NetworkSharePageView), PageCategory = 1 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SelectImagePageView), PageCategory = 2 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SummaryPageView), PageCategory = 3 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(TaskRunnerPageView), PageCategory = 4 });

            this.RefreshActionModel();
        }

        public List<AutoRunScriptWrapper> AutoRunScripts => ((FactoryResetActionModel)this.ActionModel).AutoRunScripts;

        public AutoRunType AutoRunType { get; set; } = AutoRunType.ApplyImage;

        FactoryResetActionModel IAutoRunScriptWizardViewModel.ActionModel
        {
            get => (FactoryResetActionModel)this.ActionModel;
            set => this.ActionModel = value;
        }

        public string LatestNetworkShareUser { get; set; }

        public override void RefreshActionModel()
        {
            // A new model has new scripts, so the choices made on the pages are discarded.
            this.ActionModel = new FactoryResetActionModel(this.OriginalTargetDevices, AutoRunType.ApplyImage, "Apply Image");
        }
    }
}
