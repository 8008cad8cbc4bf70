/*
 * Defines the maintenance dialog that uploads an SSL certificate to an RM device as three
 * maintenance steps. Create builds the instance through DevExpress ViewModelSource and passes the
 * device, the device service, the dialog service and the certificate import view model to the
 * protected constructor. The constructor hands the first three to the base class and the import
 * view model to the import step.
 */
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Models;
using VisuNetCC4.Views.RMDevices.DataTypes;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    public class UploadSslCertificateViewModel : MaintenanceDialogViewModelBase
    {
        #region Constructors

        public static UploadSslCertificateViewModel Create(XmlRMDevice rmDevice, RmDeviceService rmDeviceService,
                                                    IDialogService dialogService, ImportSslCertificateViewModel importCertificateViewModel)
        {
            return ViewModelSource<UploadSslCertificateViewModel>.Create(rmDevice, rmDeviceService, dialogService, importCertificateViewModel);
        }

        protected UploadSslCertificateViewModel(XmlRMDevice rmDevice, RmDeviceService rmDeviceService, IDialogService dialogService, ImportSslCertificateViewModel importCertificateViewModel)
            : base(rmDevice, rmDeviceService, dialogService)
        {
            // The steps are appended in this order, so the certificate import sits between
            // entering and leaving maintenance mode.
            new MaintenanceServiceFunctionStep[]
            {
                new EnterMaintenanceModeStep(),
                new ImportSslCertificateStep(importCertificateViewModel),
                new LeaveMaintenanceModeStep()
            }.ForEach(step=>MaintenanceServiceSteps.Add(step));

        }

        /// <summary>
        /// The parameterless constructor adds no maintenance steps of its own.
        /// </summary>
        public UploadSslCertificateViewModel()
        {

        }

        #endregion

    }
}
