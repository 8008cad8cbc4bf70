using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Wizards.Download;

namespace VisuNetCC4.Commands
{
    /// <summary>
    /// Shows the download wizard for the chosen devices. Its last page queues one task per device
    /// in the action service, which replaces the project's settings of each device with the
    /// device's own.
    /// </summary>
    public class DownloadWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            if (devices == null || devices.Count == 0)
            {
                return;
            }

            new DownloadWizardViewModel(devices).ShowDialog(Strings.Wizard_Download_Title);
        }
    }
}
