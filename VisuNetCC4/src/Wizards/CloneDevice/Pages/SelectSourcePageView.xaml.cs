/*
 * Code-behind for the source-selection page's WPF user control; the constructor only loads its
 * XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Wizards.CloneDevice.Pages
{
    /// <summary>
    /// Interaction logic for SelectSourcePageView.xaml
    /// </summary>
    public partial class SelectSourcePageView : UserControl
    {
        public SelectSourcePageView()
        {
            this.InitializeComponent();
        }
    }
}
