using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Wizards.Cleanup;

namespace VisuNetCC4.Commands
{
    /// <summary>
    /// Shows the cleanup wizard for the chosen devices. Its last page queues one task per device in
    /// the action service, which starts the disk cleanup of each chosen device.
    /// </summary>
    public class CleanupWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            if (devices == null || devices.Count == 0)
            {
                return;
            }

            new CleanupWizardViewModel(devices).ShowDialog(Strings.Wizard_Cleanup_Title);
        }
    }
}
