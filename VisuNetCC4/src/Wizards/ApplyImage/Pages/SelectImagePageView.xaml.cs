/*
 * Code-behind of the image page, category 2 of the apply-image wizard; it only loads its XAML.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Wizards.ApplyImage.Pages
{
    /// <summary>
    /// Interaction logic for SelectImagePageView.xaml
    /// </summary>
    public partial class SelectImagePageView : UserControl
    {
        public SelectImagePageView()
        {
            InitializeComponent();
        }
    }
}
