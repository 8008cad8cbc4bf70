/*
 * Code-behind for the theme wizard's target device page; its constructor only loads the page's
 * XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Wizards.Theme.Pages
{
    /// <summary>
    /// Interaction logic for ThemeSelectTargetDevicePageView.xaml
    /// </summary>
    public partial class ThemeSelectTargetDevicePageView : UserControl
    {
        public ThemeSelectTargetDevicePageView()
        {
            InitializeComponent();
        }
    }
}
