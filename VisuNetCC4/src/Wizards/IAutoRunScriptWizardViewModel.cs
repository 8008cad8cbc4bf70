/*
 * State for a wizard step that edits auto-run scripts for a factory reset: the script list, the
 * chosen auto-run type, the action model being configured, and the latest network share user name.
 */
namespace VisuNetCC4.Wizards
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using LanroLin.FactoryReset.Shared.Models.AutoRunScript;
    using VisuNetCC4.Properties;
    using VisuNetCC4.Wizards.General.Models.FactoryReset;

    internal interface IAutoRunScriptWizardViewModel
    {
        List<AutoRunScriptWrapper> AutoRunScripts { get; }

        AutoRunType AutoRunType { get; set; }

        FactoryResetActionModel ActionModel { get; set; }

        string LatestNetworkShareUser { get; set; }
    }
}
