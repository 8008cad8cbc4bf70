/*
 * Code-behind for the SSL certificate upload dialog; it only builds the controls declared in its
 * XAML.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    ///     Interaction logic for UploadSslCertificateDialog.xaml
    /// </summary>
    public partial class UploadSslCertificateDialog : UserControl
    {
        public UploadSslCertificateDialog()
        {
            InitializeComponent();
        }
    }
}
