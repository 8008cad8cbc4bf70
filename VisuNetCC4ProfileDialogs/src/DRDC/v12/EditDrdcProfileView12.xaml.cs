/*
 * Code-behind of the DRDC 1.2 editor view; InitializeComponent loads its XAML controls.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs.DRDC.v12
{
    public partial class EditDrdcProfileView12 : UserControl
    {
        public EditDrdcProfileView12()
        {
            InitializeComponent();
        }
    }
}
