using System;
using System.Collections.Generic;
using System.Linq;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Wizards.Convert;

namespace VisuNetCC4.Commands
{
    /// <summary>
    /// Shows the convert wizard for the device. Its last page queues a task in the action service,
    /// which converts the project's settings of the device to the service version the device runs
    /// now. A device without stored settings or versions has nothing to convert.
    /// </summary>
    public class ConvertWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            var device = devices?.FirstOrDefault();
            if (device?.OfflineData?.ShellInformationData == null
                || !Version.TryParse(device.OfflineData.LastServiceVersion, out _)
                || !Version.TryParse(device.OnlineData.CurrentServiceVersion, out _))
            {
                Log.Error(this, "Device Data are null or have no service versions.", null);
                return;
            }

            new ConvertWizardViewModel(devices).ShowDialog(Strings.Wizard_Convert_Title);
        }
    }
}
