/*
 * Code-behind for the image-type selection view; it only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace VisuNetCC4.Wizards.CaptureImage.Pages
{
    public partial class SelectImageTypePageView : UserControl
    {
        public SelectImageTypePageView()
        {
            this.InitializeComponent();
        }
    }
}
