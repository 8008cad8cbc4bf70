using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Wizards;
using VisuNetCC4.Wizards.CloneDevice;

namespace VisuNetCC4.Commands
{
    /// <summary>
    /// Shows the clone wizard for the device, the golden master, in the given dialog service. Its
    /// last page queues one task per chosen target in the action service, which uploads the
    /// target's new settings. A device without stored settings has nothing to clone.
    /// </summary>
    public class CloneDeviceWizardCommand
    {
        private readonly IDialogService dialogService;

        public CloneDeviceWizardCommand(IDialogService dialogService)
        {
            this.dialogService = dialogService;
        }

        public void Execute(List<XmlRMDevice> devices)
        {
            if (devices?.FirstOrDefault()?.OfflineData?.ShellInformationData == null)
            {
                Log.Error(this, "The golden master has no settings to clone.", null);
                return;
            }

            var wizard = new CloneDeviceWizardViewModel(devices);
            var finishCommand = new UICommand { Caption = Strings.Wizard_Finish, IsDefault = true, Command = wizard.FinishCommand };
            var cancelCommand = new UICommand { Caption = Strings.DialogButton_Cancel, IsCancel = true };
            this.dialogService.ShowDialog(new[] { finishCommand, cancelCommand }, Strings.Wizard_CloneDevice_Title, nameof(WizardView), wizard);
        }
    }
}
