/*
 * Code-behind for the download settings dialog; it only loads the XAML content.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    ///     Interaction logic for DownloadSettingsDialog.xaml
    /// </summary>
    public partial class DownloadSettingsDialog : UserControl
    {
        public DownloadSettingsDialog()
        {
            InitializeComponent();
        }
    }
}
