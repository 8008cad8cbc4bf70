/*
 * Code-behind of the RDP v10 editor view; InitializeComponent loads its XAML controls.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs.RDP.v10
{
    public partial class EditRdpProfileView10 : UserControl
    {
        public EditRdpProfileView10()
        {
            InitializeComponent();
        }
    }
}
