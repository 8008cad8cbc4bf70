/*
 * Code-behind for the profile-selection page's WPF user control; the constructor only loads its
 * XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Wizards.CloneDevice.Pages
{
    /// <summary>
    /// Interaction logic for SelectProfilesPageView.xaml
    /// </summary>
    public partial class SelectProfilePageView : UserControl
    {
        public SelectProfilePageView()
        {
            this.InitializeComponent();
        }
    }
}
