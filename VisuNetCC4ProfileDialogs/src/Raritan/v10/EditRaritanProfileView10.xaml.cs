/*
 * Code-behind of the Raritan KVM v10 editor view; InitializeComponent loads its XAML controls.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs.Raritan.v10
{
    public partial class EditRaritanProfileView10 : UserControl
    {
        public EditRaritanProfileView10()
        {
            InitializeComponent();
        }
    }
}
