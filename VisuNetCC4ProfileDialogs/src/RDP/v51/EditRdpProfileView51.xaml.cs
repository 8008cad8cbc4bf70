/*
 * Code-behind of the RDP v51 editor view; InitializeComponent loads its XAML controls.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs.RDP.v51
{
    public partial class EditRdpProfileView51 : UserControl
    {
        public EditRdpProfileView51()
        {
            InitializeComponent();
        }
    }
}
