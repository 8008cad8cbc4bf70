/*
 * Code-behind of the Internet Explorer 1.2 editor view; InitializeComponent loads its XAML
 * controls.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs.InternetExplorer.v12
{
    public partial class EditIeProfileView12 : UserControl
    {
        public EditIeProfileView12()
        {
            InitializeComponent();
        }
    }
}
