/*
 * Code-behind for the firmware file page; its constructor only loads the XAML markup through
 * InitializeComponent.
 */
namespace VisuNetCC4.Wizards.FirmwareUpdate.Pages {
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SelectFirmwareFilePageView.xaml
    /// </summary>
    public partial class SelectFirmwareFilePageView: UserControl {
        public SelectFirmwareFilePageView() {
            InitializeComponent();
        }
    }
}
