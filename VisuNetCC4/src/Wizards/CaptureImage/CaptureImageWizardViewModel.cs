using System.Collections.Generic;
using LanroLin.FactoryReset.Shared.Models.AutoRunScript;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.CaptureImage.Pages;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Models.FactoryReset;
using VisuNetCC4.Wizards.General.Pages;

namespace VisuNetCC4.Wizards.CaptureImage
{
    /// <summary>
    /// A wizard that captures an image of each selected device to a network share, as a backup of
    /// the device or as a clone for others: every device gets an autorun script with the share, its
    /// credentials, the type and the image file name, and restarts into its factory reset to
    /// capture it.
    /// </summary>
    public class CaptureImageWizardViewModel : WizardViewModel, IAutoRunScriptWizardViewModel
    {
        public CaptureImageWizardViewModel(List<XmlRMDevice> selectedRms) : base(selectedRms)
        {
            this.WizardWidth = 1000;
            this.WizardHeight = 600;

            // PageCategory values below index into these steps.
            this.WizardCategorySteps.Add("Start");
            this.WizardCategorySteps.Add("Network Share");
            this.WizardCategorySteps.Add("Image Type");
            this.WizardCategorySteps.Add("Image Name");
            this.WizardCategorySteps.Add("Summary");
            this.WizardCategorySteps.Add("Capture Image");

            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(StartCaptureImagePageView), PageCategory = 0 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(NetworkSharePageView), PageCategory = 1 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SelectImageTypePageView), PageCategory = 2 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(ImageNamePageView), PageCategory = 3 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(SummaryPageView), PageCategory = 4 });
            this.WizardPageList.Add(new WizardPageItem { PageType = typeof(TaskRunnerPageView), PageCategory = 5 });

            this.RefreshActionModel();
        }

        public List<AutoRunScriptWrapper> AutoRunScripts => ((FactoryResetActionModel)this.ActionModel).AutoRunScripts;

        /// <summary>
        /// Unknown until the type page sets backup or clone.
        /// </summary>
        public AutoRunType AutoRunType { get; set; } = AutoRunType.Unknown;

        FactoryResetActionModel IAutoRunScriptWizardViewModel.ActionModel
        {
            get => (FactoryResetActionModel)this.ActionModel;
            set => this.ActionModel = value;
        }

        public string LatestNetworkShareUser { get; set; }

        public override void RefreshActionModel()
        {
            // A new model has new scripts, so the choices made on the pages are discarded.
            this.ActionModel = new FactoryResetActionModel(this.OriginalTargetDevices, AutoRunType.Unknown, "Capture Image");
        }
    }
}
