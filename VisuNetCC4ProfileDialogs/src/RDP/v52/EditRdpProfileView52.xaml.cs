/*
 * Code-behind of the RDP v52 editor view; InitializeComponent loads its XAML controls.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs.RDP.v52
{
    public partial class EditRdpProfileView52 : UserControl
    {
        public EditRdpProfileView52()
        {
            InitializeComponent();
        }
    }
}
