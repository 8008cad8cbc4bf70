/*
 * Code-behind for the update view; it only builds the controls declared in its XAML.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Views.Main
{
    /// <summary>
    ///     Interaction logic for MainUpdateView.xaml
    /// </summary>
    public partial class MainUpdateView : UserControl
    {
        public MainUpdateView()
        {
            InitializeComponent();
        }
    }
}
