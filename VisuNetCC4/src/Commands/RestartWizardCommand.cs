using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Wizards.Restart;

namespace VisuNetCC4.Commands
{
    /// <summary>
    /// Shows the restart wizard for the chosen devices. Its last page queues one task per device in
    /// the action service, which restarts each device.
    /// </summary>
    public class RestartWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            if (devices == null || devices.Count == 0)
            {
                return;
            }

            new RestartWizardViewModel(devices).ShowDialog(Strings.Wizard_Restart_Title);
        }
    }
}
