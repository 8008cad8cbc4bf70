/*
 * Renames a device through a modal dialog pre-filled with its current name. Execute keeps the
 * device and view model in fields for UpdateDeviceName and IsValid, which the OK button calls.
 * Cancel leaves the device unchanged.
 */
namespace VisuNetCC4.Commands.RMDevice
{
    using DevExpress.Mvvm;
    using Models;
    using VisuNetCC4.Dialogs;
    using VisuNetCC4.Properties;

    internal class RenameRmCommand
    {
        private readonly IDialogService _dialogService;
        private XmlRMDevice _device;
        private RenameRmDialogViewModel _vm;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenameRmCommand"/> class.
        /// </summary>
        public RenameRmCommand(IDialogService dialogService)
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
            _vm = new RenameRmDialogViewModel { NewDeviceName = _device.Name };

            // OK stays disabled while the new name is empty or only whitespace, such as two
            // spaces.
            var okCommand = new UICommand { Id = MessageResult.OK, Caption = Strings.DialogButton_Okay, Command = new DelegateCommand(UpdateDeviceName, IsValid), IsDefault = true };
            var cancelCommand = new UICommand { Id = MessageResult.Cancel, Caption = Strings.DialogButton_Cancel, IsCancel = true };
            _dialogService.ShowDialog(new[] { okCommand, cancelCommand }, Strings.RenameDeviceDialogTitle, nameof(RenameRmDialogView), _vm);
        }

        private void UpdateDeviceName()
        {
            // The name is written as entered; surrounding spaces are kept.
            _device.Name = _vm.NewDeviceName;
        }

        private bool IsValid()
        {
            return !string.IsNullOrWhiteSpace(_vm.NewDeviceName);
        }
    }
}
