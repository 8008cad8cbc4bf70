using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Wizards.Upload;

namespace VisuNetCC4.Commands
{
    /// <summary>
    /// Shows the upload wizard for the chosen devices. Its last page queues one task per device in
    /// the action service, which writes the project's settings to each device.
    /// </summary>
    public class UploadWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            if (devices == null || devices.Count == 0)
            {
                return;
            }

            new UploadWizardViewModel(devices).ShowDialog(Strings.Wizard_Upload_Title);
        }
    }
}
