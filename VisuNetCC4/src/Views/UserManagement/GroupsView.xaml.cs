/*
 * Keeps the multi-select privileges list in step with the group view model's Privileges
 * collection. On a data context change the group's privileges become the list's selection, and
 * later selection changes are written back into that collection.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VisuNetCC4.Models;

namespace VisuNetCC4.Views.UserManagement {
    public partial class GroupsView : UserControl {
        private bool _loadingSelection;

        public GroupsView() {
            InitializeComponent();
        }

        /// <summary>
        /// Null when the data context is not a GroupsViewModel; then nothing is selected and
        /// selection changes are ignored.
        /// </summary>
        private GroupsViewModel ViewModel => DataContext as GroupsViewModel;

        // The list shows every privilege; the selected ones are the group's.
        private void GroupsView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // The flag stops Privileges_SelectionChanged from writing these loading changes back
            // into the collection being read.
            _loadingSelection = true;
            privileges.SelectedItems.Clear();
            foreach (var privilege in ViewModel?.Privileges ?? Enumerable.Empty<Privilege>()) {
                privileges.SelectedItems.Add(privilege);
            }
            _loadingSelection = false;
        }

        private void Privileges_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (_loadingSelection || ViewModel == null) {
                return;
            }
            foreach (Privilege privilege in e.RemovedItems) {
                ViewModel.Privileges.Remove(privilege);
            }
            // WPF may apply the selection made above only once the list has its items.
            foreach (var privilege in e.AddedItems.Cast<Privilege>().Except(ViewModel.Privileges).ToList()) {
                ViewModel.Privileges.Add(privilege);
            }
        }
    }
}
