/*
 * Dialog view model with one maintenance step that restarts the device, optionally after setting
 * its write filter. The nullable flag given at creation picks both the step title and the channel
 * call. A restart the device refuses makes the step throw.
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
    /// Restarts the device. With a write filter choice the device sets the filter for the next
    /// session and restarts; without one (null) the filter stays as it is.
    /// </summary>
    public class RestartDeviceViewModel : MaintenanceDialogViewModelBase
    {
        private readonly bool? _enableWriteFilter;

        public static RestartDeviceViewModel Create(XmlRMDevice rmDevice, RmDeviceService rmDeviceService, IDialogService dialogService, bool? enableWriteFilter)
        {
            return ViewModelSource<RestartDeviceViewModel>.Create(rmDevice, rmDeviceService, dialogService, enableWriteFilter);
        }

        protected RestartDeviceViewModel(XmlRMDevice rmDevice, RmDeviceService rmDeviceService, IDialogService dialogService, bool? enableWriteFilter)
            : base(rmDevice, rmDeviceService, dialogService)
        {
            _enableWriteFilter = enableWriteFilter;
            // null gives the plain restart title, true the filter-on title and false the
            // filter-off title.
            var title = enableWriteFilter == null ? Strings.MaintenanceStep_RestartDevice
                : enableWriteFilter.Value ? Strings.MaintenanceStep_RestartDeviceWriteFilterOn
                : Strings.MaintenanceStep_RestartDeviceWriteFilterOff;
            MaintenanceServiceSteps.Add(new MaintenanceServiceFunctionStep(title, RestartAsync));
        }

        private async Task RestartAsync(ILanroLin4MaintenanceServiceClient channel, XmlRMDevice rmDevice)
        {
            // With a value, the device sets the filter and restarts in one call; without one, it
            // only restarts.
            var restarted = _enableWriteFilter.HasValue
                ? await channel.SetWriteFilterAndRestartDeviceAsync(_enableWriteFilter.Value)
                : await channel.RestartDeviceAsync();
            if (!restarted)
            {
                // A false answer from the device becomes an exception that carries the refused
                // message.
                throw new InvalidOperationException(Strings.MaintenanceStep_DeviceRefused);
            }
        }
    }
}
