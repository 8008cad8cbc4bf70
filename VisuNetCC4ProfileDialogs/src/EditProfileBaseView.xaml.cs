using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs
{
    /// <summary>
    /// The head of every profile editor view: icon, profile name and display.
    /// </summary>
    public partial class EditProfileBaseView : UserControl
    {
        public EditProfileBaseView()
        {
            InitializeComponent();
        }
    }
}
