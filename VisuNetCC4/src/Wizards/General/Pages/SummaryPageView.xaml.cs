using System.Windows.Controls;

namespace VisuNetCC4.Wizards.General.Pages
{
    /// <summary>
    /// Interaction logic for SummaryPageView.xaml
    /// </summary>
    public partial class SummaryPageView : UserControl
    {
        public SummaryPageView()
        {
            InitializeComponent();
        }
    }
}
