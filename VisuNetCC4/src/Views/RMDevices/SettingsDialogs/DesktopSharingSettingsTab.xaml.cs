/*
 * Code-behind for a XAML-defined WPF user control; its constructor only loads the markup and adds
 * no logic.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Views.RMDevices.SettingsDialogs
{
    public partial class DesktopSharingSettingsTab : UserControl
    {
        public DesktopSharingSettingsTab()
        {
            InitializeComponent();
        }
    }
}
