namespace VisuNetCC4.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using DevExpress.Mvvm;
    using VisuNetCC4.CommunicationServices;
    using VisuNetCC4.Dialogs;
    using VisuNetCC4.Infrastructure;
    using VisuNetCC4.Infrastructure.Extensions;
    using VisuNetCC4.Models;
    using VisuNetCC4.Properties;

    /// <summary>
    /// Asks for a text and shows it as a notification on each of the devices that are online.
    /// </summary>
    public class BroadcastMessageCommand
    {
        private readonly IDialogService _dialogService;
        private readonly RmDeviceServiceLocator _rmDeviceServiceLocator;

        public BroadcastMessageCommand(IDialogService dialogService, RmDeviceServiceLocator rmDeviceServiceLocator)
        {
            _dialogService = dialogService;
            _rmDeviceServiceLocator = rmDeviceServiceLocator;
        }

        public void Execute(XmlRMDevice rmDevice)
        {
            Execute(new List<XmlRMDevice> { rmDevice });
        }

        /// <summary>
        /// The caller does not wait for the devices: the sending runs on and its failures are logged.
        /// </summary>
        public void Execute(IList<XmlRMDevice> rmDevices)
        {
            ExecuteAsync(rmDevices).FireAndForget();
        }

        /// <summary>
        /// Devices that are not online are skipped. One device's failure does not stop the others.
        /// </summary>
        public async Task ExecuteAsync(IList<XmlRMDevice> rmDevices)
        {
            var onlineDevices = rmDevices.Where(rm => rm.Status == ConnectionStatus.Online).ToList();
            if (onlineDevices.Count == 0)
            {
                return;
            }

            var vm = new BroadcastMessageDialogViewModel();
            var okCommand = new UICommand { Id = MessageResult.OK, Caption = Strings.DialogButton_Okay, IsDefault = true };
            var cancelCommand = new UICommand { Id = MessageResult.Cancel, Caption = Strings.DialogButton_Cancel, IsCancel = true };
            var result = _dialogService.ShowDialog(new[] { okCommand, cancelCommand }, Strings.BroadcastMessage_Title, nameof(BroadcastMessageDialogView), vm);
            if (result != okCommand || string.IsNullOrWhiteSpace(vm.Message))
            {
                return;
            }

            await Task.WhenAll(onlineDevices.Select(rm => SendAsync(rm, vm.Message)));
        }

        private async Task SendAsync(XmlRMDevice rmDevice, string message)
        {
            try
            {
                await _rmDeviceServiceLocator.GetInstance(rmDevice).ShowNotificationAsync(Strings.BroadcastMessage_NotificationTitle, message);
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Could not send the message to {rmDevice.HostName}:{rmDevice.Port}", ex);
            }
        }
    }
}
