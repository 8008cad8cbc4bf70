/*
 * Code-behind of the Internet Explorer v10 editor view; InitializeComponent loads its XAML
 * controls.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs.Internet_Explorer.v10
{
    public partial class EditIeProfileView10 : UserControl
    {
        public EditIeProfileView10()
        {
            InitializeComponent();
        }
    }
}
