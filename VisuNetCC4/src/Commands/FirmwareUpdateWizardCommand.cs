using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Wizards.FirmwareUpdate;

namespace VisuNetCC4.Commands
{
    /// <summary>
    /// Shows the firmware update wizard for the chosen devices. Its last page queues one task per
    /// device in the action service, which updates the firmware of each device.
    /// </summary>
    public class FirmwareUpdateWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            if (devices == null || devices.Count == 0)
            {
                return;
            }

            new FirmwareUpdateWizardViewModel(devices).ShowDialog(Strings.Wizard_FirmwareUpdate_Title);
        }
    }
}
