/*
 * Code-behind for the shutdown device dialog; it only loads the XAML content.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    ///     Interaction logic for ShutdownDeviceDialog.xaml
    /// </summary>
    public partial class ShutdownDeviceDialog : UserControl
    {
        public ShutdownDeviceDialog()
        {
            InitializeComponent();
        }
    }
}
