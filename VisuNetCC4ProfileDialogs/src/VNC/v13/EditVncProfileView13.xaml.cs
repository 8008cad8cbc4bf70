/*
 * Code-behind of the VNC 1.3 editor view; InitializeComponent loads its XAML controls.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs.VNC.v13
{
    public partial class EditVncProfileView13 : UserControl
    {
        public EditVncProfileView13()
        {
            InitializeComponent();
        }
    }
}
