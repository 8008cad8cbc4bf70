using System.Windows.Controls;

namespace VisuNetCC4.Views.UserManagement
{
    /// <summary>
    /// Edits one user (UsersViewModel) in the user management dialog.
    /// </summary>
    public partial class UsersView : UserControl
    {
        public UsersView()
        {
            InitializeComponent();
        }
    }
}
