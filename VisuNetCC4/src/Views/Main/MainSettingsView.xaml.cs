/*
 * Code-behind for the settings view; it only builds the controls declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using VisuNetCC4.Infrastructure;

namespace VisuNetCC4.Views.Main
{
    /// <summary>
    ///     Interaction logic for MainSettingsView.xaml
    /// </summary>
    public partial class MainSettingsView : UserControl
    {
        public MainSettingsView()
        {
            InitializeComponent();
        }
    }
}
