/*
 * Code-behind of the DRDC v10 editor view; InitializeComponent loads its XAML controls.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs.DRDC.v10
{
    public partial class EditDrdcProfileView10 : UserControl
    {
        public EditDrdcProfileView10()
        {
            InitializeComponent();
        }
    }
}
