using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Properties;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    /// Chooses the certificate file to import into the device, its password and the certificate
    /// store of the device's local machine that takes it. ImportSslCertificateStep sends it.
    /// </summary>
    [POCOViewModel]
    public class ImportSslCertificateViewModel : ViewModelBase
    {
        /// <summary>
        /// The personal store, where a server's own certificates are kept.
        /// </summary>
        public const string DefaultStoreName = "My";

        private readonly RmDeviceService _rmDeviceService;

        public static ImportSslCertificateViewModel Create(RmDeviceService rmDeviceService)
        {
            return ViewModelSource.Create(() => new ImportSslCertificateViewModel(rmDeviceService));
        }

        protected ImportSslCertificateViewModel(RmDeviceService rmDeviceService)
        {
            _rmDeviceService = rmDeviceService;
        }

        public IOpenFileDialogService OpenFileDialogService { private get; set; }

        /// <summary>
        /// The full path of the chosen file; null until one is chosen.
        /// </summary>
        public virtual string CertificateFile { get; set; }

        public virtual string Password { get; set; }

        public virtual List<string> StoreNames { get; protected set; } = new List<string> { DefaultStoreName };

        public virtual string StoreName { get; set; } = DefaultStoreName;

        /// <summary>
        /// Lists the stores the device has; an unreachable device leaves the default store.
        /// </summary>
        public async Task OnViewLoaded()
        {
            var storeNames = await _rmDeviceService.GetCertificateStoreNamesAsync(StoreLocation.LocalMachine);
            if (storeNames != null && storeNames.Count > 0)
            {
                StoreNames = storeNames;
                if (!storeNames.Contains(StoreName))
                {
                    StoreName = storeNames[0];
                }
            }
        }

        public void ChooseFile()
        {
            OpenFileDialogService.Title = Strings.ImportSslCertificate_FileDialogTitle;
            OpenFileDialogService.Filter = Strings.ImportSslCertificate_FileDialogFilter;
            if (OpenFileDialogService.ShowDialog())
            {
                CertificateFile = OpenFileDialogService.File.GetFullName();
            }
        }

        public bool CanChooseFile()
        {
            return OpenFileDialogService != null;
        }

        /// <summary>
        /// Closes the import dialog, so that the upload dialog opened next stands alone.
        /// </summary>
        public void CloseWindow()
        {
            GetService<ICurrentWindowService>()?.Close();
        }
    }
}
