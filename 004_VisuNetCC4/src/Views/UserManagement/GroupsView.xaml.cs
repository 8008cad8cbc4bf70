using System.Windows;
using System.Windows.Controls;

namespace VisuNetCC4.Views.UserManagement {
    public partial class GroupsView : UserControl {
        public GroupsView() {
            InitializeComponent();
        }
    }
}
