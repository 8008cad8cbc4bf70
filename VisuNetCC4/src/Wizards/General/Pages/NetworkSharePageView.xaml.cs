/*
 * Code-behind for the network share wizard page, whose constructor just builds the view from its
 * XAML.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Wizards.General.Pages
{
    /// <summary>
    /// Interaction logic for NetworkSharePageView.xaml
    /// </summary>
    public partial class NetworkSharePageView : UserControl
    {
        public NetworkSharePageView()
        {
            // Named elements from the XAML stay null until this call.
            InitializeComponent();
        }
    }
}
