/*
 * Code-behind of the Raritan KVM 1.2 editor view; InitializeComponent loads its XAML controls.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs.Raritan.v12
{
    public partial class EditRaritanProfileView12 : UserControl
    {
        public EditRaritanProfileView12()
        {
            InitializeComponent();
        }
    }
}
