/*
 * Code-behind for the SSL certificate import dialog; it only loads the XAML content.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    ///     Interaction logic for ImportSslCertificateDialog.xaml
    /// </summary>
    public partial class ImportSslCertificateDialog : UserControl
    {
        public ImportSslCertificateDialog()
        {
            InitializeComponent();
        }
    }
}
