namespace VisuNetCC4.Commands
{
    using System.Collections.Generic;
    using DevExpress.Mvvm;
    using VisuNetCC4.Models;
    using VisuNetCC4.Models.Messages;
    using VisuNetCC4.Properties;
    using VisuNetCC4.Services;

    /// <summary>
    /// Removes devices from the project after a confirmation; their device services go with them.
    /// </summary>
    public class DeleteDevicesCommand
    {
        private readonly ProjectService _projectService;
        private readonly IMessenger _messenger;
        private readonly IMessageBoxService _messageBoxService;

        public DeleteDevicesCommand(ProjectService projectService, IMessenger messenger, IMessageBoxService messageBoxService)
        {
            _projectService = projectService;
            _messenger = messenger;
            _messageBoxService = messageBoxService;
        }

        public void ShowConfirmationDialogAndDeleteDevices(IList<XmlRMDevice> devices)
        {
            if (devices.Count == 0
                || _messageBoxService.ShowMessage(string.Format(Strings.DeleteDevices_Text, devices.Count), Strings.DeleteDevices_Title, MessageButton.YesNo, MessageIcon.Question) != MessageResult.Yes)
            {
                return;
            }

            foreach (var device in devices)
            {
                _projectService.Devices.Remove(device);
            }

            // The service locator drops the services of devices no longer in the project.
            _messenger.Send(new RmDeviceRemovedMessage());
        }
    }
}
