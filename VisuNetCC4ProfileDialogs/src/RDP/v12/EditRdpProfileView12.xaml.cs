/*
 * Code-behind of the RDP 1.2 editor view; InitializeComponent loads its XAML controls.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs.RDP.v12
{
    public partial class EditRdpProfileView12 : UserControl
    {
        public EditRdpProfileView12()
        {
            InitializeComponent();
        }
    }
}
