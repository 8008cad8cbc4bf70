/*
 * Code-behind of the VNC 1.2 editor view; InitializeComponent loads its XAML controls.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs.VNC.v12
{
    public partial class EditVncProfileView12 : UserControl
    {
        public EditVncProfileView12()
        {
            InitializeComponent();
        }
    }
}
