/*
 * Code-behind for the restart options page; its constructor does nothing beyond loading the XAML
 * markup.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Wizards.Restart.Pages
{
    /// <summary>
    /// Interaction logic for SelectRestartOptionPageView.xaml
    /// </summary>
    public partial class SelectRestartOptionPageView : UserControl
    {
        public SelectRestartOptionPageView()
        {
            InitializeComponent();
        }
    }
}
