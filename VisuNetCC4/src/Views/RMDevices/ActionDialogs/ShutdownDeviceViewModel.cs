/*
 * Dialog view model with a single maintenance step that asks the device to shut down, and throws
 * when the device refuses.
 */
using System;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    /// Shuts the device down.
    /// </summary>
    public class ShutdownDeviceViewModel : MaintenanceDialogViewModelBase
    {
        public static ShutdownDeviceViewModel Create(XmlRMDevice rmDevice, RmDeviceService rmDeviceService, IDialogService dialogService)
        {
            // ViewModelSource builds the view model from the protected constructor call in the
            // expression.
            return ViewModelSource.Create(() => new ShutdownDeviceViewModel(rmDevice, rmDeviceService, dialogService));
        }

        protected ShutdownDeviceViewModel(XmlRMDevice rmDevice, RmDeviceService rmDeviceService, IDialogService dialogService)
            : base(rmDevice, rmDeviceService, dialogService)
        {
            MaintenanceServiceSteps.Add(new MaintenanceServiceFunctionStep(Strings.MaintenanceStep_ShutdownDevice, ShutdownAsync));
        }

        private static async Task ShutdownAsync(ILanroLin4MaintenanceServiceClient channel, XmlRMDevice rmDevice)
        {
            // The channel answers false when the device refuses. That becomes an exception with
            // the refused message, so the step does not pass as done.
            if (!await channel.ShutdownDeviceAsync())
            {
                throw new InvalidOperationException(Strings.MaintenanceStep_DeviceRefused);
            }
        }
    }
}
