using System.Windows.Controls;

namespace VisuNetCC4.Views.UserManagement
{
    /// <summary>
    /// The user management dialog that EditUsersHelper shows: users and user groups.
    /// </summary>
    public partial class UserManagementView : UserControl
    {
        public UserManagementView()
        {
            InitializeComponent();
        }
    }
}
