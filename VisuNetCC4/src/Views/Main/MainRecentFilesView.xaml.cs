/*
 * Shows the last opened project in a button, refreshed from the last-project service whenever
 * visibility changes. Clicking the button asks the window's view model to open that file.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;

namespace VisuNetCC4.Views.Main
{
    /// <summary>
    ///     Interaction logic for MainRecentFilesView.xaml
    /// </summary>
    public partial class MainRecentFilesView : UserControl
    {
        public MainRecentFilesView()
        {
            InitializeComponent();
            // Only the last project is kept; it is read each time the view is shown.
            IsVisibleChanged += (sender, e) => lastProject.Content = IoC.Instance.Get<ILastProjectService>().GetLastProject();
        }

        private void LastProject_Click(object sender, RoutedEventArgs e)
        {
            var file = lastProject.Content as string;
            // An empty or whitespace entry means there is no last project, so the click does
            // nothing.
            if (string.IsNullOrWhiteSpace(file))
            {
                return;
            }

            // The DataContext must be a MainWindowViewModel. Any other type throws an
            // InvalidCastException, which the catch below reports like a load failure.
            try
            {
                ((MainWindowViewModel)DataContext).LoadProjectByFileName(file);
            }
            catch (Exception ex)
            {
                // Failures are logged and shown to the user, not rethrown, so a broken project
                // file cannot crash the view.
                Log.Error(this, "Could not load project " + file, ex);
                MessageBox.Show(ex.Message, "Error loading project", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
