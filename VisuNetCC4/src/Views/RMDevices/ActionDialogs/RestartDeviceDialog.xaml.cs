/*
 * Code-behind for the restart device dialog; it only loads the XAML content.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    ///     Interaction logic for RestartDeviceDialog.xaml
    /// </summary>
    public partial class RestartDeviceDialog : UserControl
    {
        public RestartDeviceDialog()
        {
            InitializeComponent();
        }
    }
}
