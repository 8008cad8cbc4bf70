/*
 * Code-behind for the upload settings dialog; it only loads the XAML content.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    ///     Interaction logic for UploadSettingsDialog.xaml
    /// </summary>
    public partial class UploadSettingsDialog : UserControl
    {
        public UploadSettingsDialog()
        {
            InitializeComponent();
        }
    }
}
