/*
 * Code-behind for the change-password view; it only loads the content defined in its XAML.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Views.UserManagement {
    public partial class ChangeOwnPasswordDialog : UserControl {
        public ChangeOwnPasswordDialog() {
            InitializeComponent();
        }
    }
}
