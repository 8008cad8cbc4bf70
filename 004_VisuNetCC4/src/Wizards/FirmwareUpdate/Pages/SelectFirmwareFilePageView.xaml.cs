using System.Windows.Controls;

namespace VisuNetCC4.Wizards.FirmwareUpdate.Pages
{
    /// <summary>
    /// Interaction logic for SelectFirmwareFilePageView.xaml
    /// </summary>
    public partial class SelectFirmwareFilePageView : UserControl
    {
        public SelectFirmwareFilePageView()
        {
            InitializeComponent();
        }
    }
}
