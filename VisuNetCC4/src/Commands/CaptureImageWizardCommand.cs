using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Wizards.CaptureImage;

namespace VisuNetCC4.Commands
{
    /// <summary>
    /// Shows the capture-image wizard for the chosen devices. Its last page queues one task per
    /// device in the action service, which sends each device its autorun script. The command is one
    /// for the program, so it offers the share user last entered again.
    /// </summary>
    public class CaptureImageWizardCommand
    {
        private string latestNetworkShareUser;

        public void Execute(List<XmlRMDevice> devices)
        {
            if (devices == null || devices.Count == 0)
            {
                return;
            }

            var wizard = new CaptureImageWizardViewModel(devices) { LatestNetworkShareUser = this.latestNetworkShareUser };
            wizard.ShowDialog(Strings.Wizard_CaptureImage_Title);
            this.latestNetworkShareUser = wizard.LatestNetworkShareUser;
        }
    }
}
