namespace VisuNetCC4.Commands
{
    using VisuNetCC4.Models;

    /// <summary>
    /// Deletes the one device shown in the device view or selected in the tree.
    /// </summary>
    public class DeleteDeviceCommand
    {
        private readonly DeleteDevicesCommand _deleteDevicesCommand;

        public DeleteDeviceCommand(DeleteDevicesCommand deleteDevicesCommand)
        {
            _deleteDevicesCommand = deleteDevicesCommand;
        }

        public void ShowConfirmationDialogAndDeleteDevice(XmlRMDevice device)
        {
            _deleteDevicesCommand.ShowConfirmationDialogAndDeleteDevices(new[] { device });
        }
    }
}
