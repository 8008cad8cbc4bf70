/*
 * Code-behind that only loads the view's XAML in its constructor.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs
{
    public partial class AutoConnectView : UserControl
    {
        public AutoConnectView()
        {
            InitializeComponent();
        }
    }
}
