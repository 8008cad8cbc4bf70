/*
 * Code-behind for the image-name page view; it only loads the control's XAML layout.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Wizards.CaptureImage.Pages
{
    public partial class ImageNamePageView : UserControl
    {
        public ImageNamePageView()
        {
            this.InitializeComponent();
        }
    }
}
