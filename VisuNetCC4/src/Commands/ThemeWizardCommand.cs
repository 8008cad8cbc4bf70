using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Wizards.Theme;

namespace VisuNetCC4.Commands
{
    /// <summary>
    /// Shows the theme wizard for the chosen devices. Its last page queues one task per device in
    /// the action service, which gives each chosen device the chosen wallpaper and logo.
    /// </summary>
    public class ThemeWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            if (devices == null || devices.Count == 0)
            {
                return;
            }

            new ThemeWizardViewModel(devices).ShowDialog(Strings.Wizard_Theme_Title);
        }
    }
}
