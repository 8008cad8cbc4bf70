/*
 * Code-behind of the Chrome 1.2 editor view; InitializeComponent loads its controls from XAML.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs.Chrome.v12
{
    public partial class EditChromeProfileView12 : UserControl
    {
        public EditChromeProfileView12()
        {
            InitializeComponent();
        }
    }
}
