/*
 * Code-behind of the VNC 1.0 editor view; InitializeComponent loads its XAML controls.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs.VNC.v10
{
    public partial class EditVncProfileView10 : UserControl
    {
        public EditVncProfileView10()
        {
            InitializeComponent();
        }
    }
}
