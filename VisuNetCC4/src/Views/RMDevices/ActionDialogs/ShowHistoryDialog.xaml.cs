/*
 * Code-behind of the history dialog view; its constructor only builds the layout defined in the
 * XAML.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    ///     Interaction logic for ShowHistoryDialog.xaml
    /// </summary>
    public partial class ShowHistoryDialog : UserControl
    {
        public ShowHistoryDialog()
        {
            InitializeComponent();
        }
    }
}
