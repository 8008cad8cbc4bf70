/*
 * Code-behind for the apply-image start page view; its only work is loading the XAML layout
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Wizards.ApplyImage.Pages
{
    /// <summary>
    /// Interaction logic for StartApplyImagePageView.xaml.
    /// </summary>
    public partial class StartApplyImagePageView : UserControl
    {
        public StartApplyImagePageView()
        {
            InitializeComponent();
        }
    }
}
