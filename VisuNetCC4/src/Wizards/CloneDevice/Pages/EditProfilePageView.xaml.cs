/*
 * Code-behind for the profile-editing page's WPF user control; the constructor only loads its XAML
 * through InitializeComponent.
 */
using System.Windows.Controls;
using VisuNetCC4.Wizards.CloneDevice.Model;

namespace VisuNetCC4.Wizards.CloneDevice.Pages
{
    /// <summary>
    /// Interaction logic for EditProfilePageView.xaml
    /// </summary>
    public partial class EditProfilePageView : UserControl
    {
        public EditProfilePageView()
        {
            this.InitializeComponent();
        }
    }
}
