using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using VisuNetCC4.Properties;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    /// Sends the certificate file chosen in the import dialog to the device, which adds it to the
    /// chosen store of the local machine. It needs maintenance mode.
    /// </summary>
    public class ImportSslCertificateStep : MaintenanceServiceFunctionStep
    {
        public ImportSslCertificateStep(ImportSslCertificateViewModel importCertificateViewModel)
            : base(Strings.MaintenanceStep_ImportSslCertificate, (channel, rmDevice) => ImportAsync(channel, importCertificateViewModel))
        {
        }

        private static async Task ImportAsync(ILanroLin4MaintenanceServiceClient channel, ImportSslCertificateViewModel importCertificateViewModel)
        {
            var certificateBytes = File.ReadAllBytes(importCertificateViewModel.CertificateFile);
            if (!await channel.ImportCertificateAsync(certificateBytes, importCertificateViewModel.StoreName, importCertificateViewModel.Password ?? string.Empty, StoreLocation.LocalMachine))
            {
                throw new InvalidOperationException(Strings.MaintenanceStep_ImportSslCertificateRefused);
            }
        }
    }
}
