using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Wizards.ApplyImage;

namespace VisuNetCC4.Commands
{
    /// <summary>
    /// Shows the apply-image wizard for the chosen devices. Its last page queues one task per device
    /// in the action service, which sends each device its autorun script. The command is one for
    /// the program, so it offers the share user last entered again.
    /// </summary>
    public class ApplyImageWizardCommand
    {
        private string latestNetworkShareUser;

        public void Execute(List<XmlRMDevice> devices)
        {
            if (devices == null || devices.Count == 0)
            {
                return;
            }

            var wizard = new ApplyImageWizardViewModel(devices) { LatestNetworkShareUser = this.latestNetworkShareUser };
            wizard.ShowDialog(Strings.Wizard_ApplyImage_Title);
            this.latestNetworkShareUser = wizard.LatestNetworkShareUser;
        }
    }
}
