using System.Windows.Controls;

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
        }
    }
}
