/*
 * Code-behind for the capture-image start page view; its only work is loading the XAML layout
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Wizards.CaptureImage.Pages
{
    /// <summary>
    /// Interaction logic for StartCaptureImagePageView.xaml.
    /// </summary>
    public partial class StartCaptureImagePageView : UserControl
    {
        public StartCaptureImagePageView()
        {
            InitializeComponent();
        }
    }
}
