using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Wizards.Shutdown;

namespace VisuNetCC4.Commands
{
    /// <summary>
    /// Shows the shutdown wizard for the chosen devices. Its last page queues one task per device
    /// in the action service, which shuts each device down.
    /// </summary>
    public class ShutdownWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            if (devices == null || devices.Count == 0)
            {
                return;
            }

            new ShutdownWizardViewModel(devices).ShowDialog(Strings.Wizard_Shutdown_Title);
        }
    }
}
