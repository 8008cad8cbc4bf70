/*
 * Edits a device's display name, host name and port in a modal dialog. Execute stores the device
 * and a view model seeded with its current values in fields. UpdateDeviceName and IsValid read
 * those fields when OK is clicked or its enabled state is queried. The device changes only when OK
 * is clicked.
 */
namespace VisuNetCC4.Commands.RMDevice
{
    using DevExpress.Mvvm;
    using Models;
    using VisuNetCC4.Dialogs;
    using VisuNetCC4.Properties;

    internal class ChangeHostNameCommand
    {
        private readonly IDialogService _dialogService;
        private XmlRMDevice _device;
        private ChangeHostNameViewModel _vm;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeHostNameCommand"/> class.
        /// </summary>
        public ChangeHostNameCommand(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        /// <summary>
        /// Executes the specified device.
        /// </summary>
        /// <param name="device">The device.</param>
        public void Execute(XmlRMDevice device)
        {
            _device = device;
            _vm = new ChangeHostNameViewModel(_device.Name, _device.HostName, _device.Port);

            // OK is enabled only while the new host name contains non-whitespace text; clicking it
            // writes all three values back to the device.
            var okCommand = new UICommand { Id = MessageResult.OK, Caption = Strings.DialogButton_Okay, Command = new DelegateCommand(UpdateDeviceName, IsValid), IsDefault = true };
            var cancelCommand = new UICommand { Id = MessageResult.Cancel, Caption = Strings.DialogButton_Cancel, IsCancel = true };
            _dialogService.ShowDialog(new[] { okCommand, cancelCommand }, Strings.ChangeHostNameDialogTitle, nameof(ChangeHostNameDialogView), _vm);
        }

        private void UpdateDeviceName()
        {
            _device.HostName = _vm.NewHostName;
            _device.Port = (int)_vm.NewPort;
            _device.Name = _vm.NewDeviceName;
        }

        private bool IsValid()
        {
            // Only the host name is checked; the device name and port are accepted as entered.
            return !string.IsNullOrWhiteSpace(_vm.NewHostName);
        }
    }
}
