/*
 * Code-behind for the password page view; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Wizards.CloneDevice.Pages
{
    /// <summary>
    /// Interaction logic for SetPasswordPageView.xaml
    /// </summary>
    public partial class SetPasswordPageView : UserControl
    {
        public SetPasswordPageView()
        {
            InitializeComponent();
        }
    }
}
