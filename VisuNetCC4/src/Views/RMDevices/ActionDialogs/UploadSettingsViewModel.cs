/*
 * Dialog view model that runs three maintenance steps: enter maintenance mode, write the device's
 * offline project data through UploadService, then leave maintenance mode. Any upload result other
 * than success becomes an exception that carries the upload service's message.
 */
using System;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.DataTypes;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Services;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    /// Writes the project's settings of the device to the device in maintenance mode.
    /// </summary>
    public class UploadSettingsViewModel : MaintenanceDialogViewModelBase
    {
        public static UploadSettingsViewModel Create(XmlRMDevice rmDevice, RmDeviceService rmDeviceService, IDialogService dialogService)
        {
            return ViewModelSource.Create(() => new UploadSettingsViewModel(rmDevice, rmDeviceService, dialogService));
        }

        protected UploadSettingsViewModel(XmlRMDevice rmDevice, RmDeviceService rmDeviceService, IDialogService dialogService)
            : base(rmDevice, rmDeviceService, dialogService)
        {
            // The steps are added in the order shown, so the upload sits between entering and
            // leaving maintenance mode.
            new MaintenanceServiceFunctionStep[]
            {
                new EnterMaintenanceModeStep(),
                new MaintenanceServiceFunctionStep(Strings.MaintenanceStep_UploadSettings, UploadAsync),
                new LeaveMaintenanceModeStep()
            }.ForEach(step => MaintenanceServiceSteps.Add(step));
        }

        private static async Task UploadAsync(ILanroLin4MaintenanceServiceClient channel, XmlRMDevice rmDevice)
        {
            // UploadService is resolved from the container when the step runs, not when the view
            // model is built.
            var uploadResult = await IoC.Instance.Get<UploadService>().UploadOfflineData(channel, rmDevice);
            if (uploadResult.Result != UploadResult.Success)
            {
                throw new InvalidOperationException(uploadResult.Message);
            }
        }
    }
}
