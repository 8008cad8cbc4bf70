namespace VisuNetCC4.Commands
{
    using System.Threading.Tasks;
    using DevExpress.Mvvm;
    using VisuNetCC4.CommunicationServices.Monitoring;
    using VisuNetCC4.Dialogs;
    using VisuNetCC4.Infrastructure;
    using VisuNetCC4.Models;
    using VisuNetCC4.Properties;
    using VisuNetCC4.Shared.Services;

    /// <summary>
    /// Asks for a device's password, stores its hash and has the monitor refresh the device at once.
    /// </summary>
    public class OpenEnterPasswordDialogCommand
    {
        private readonly IDialogService _dialogService;

        public OpenEnterPasswordDialogCommand(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        /// <summary>
        /// Cancel changes nothing. On OK a null password is hashed as the empty string.
        /// </summary>
        public Task ExecuteAsync(XmlRMDevice rmDevice)
        {
            var host = $"{rmDevice.HostName}:{rmDevice.Port}";
            var vm = EnterPasswordViewModel.Create();
            vm.Host = host;

            var okCommand = new UICommand { Id = MessageResult.OK, Caption = Strings.DialogButton_Okay, IsDefault = true };
            var cancelCommand = new UICommand { Id = MessageResult.Cancel, Caption = Strings.DialogButton_Cancel, IsCancel = true };
            var result = _dialogService.ShowDialog(new[] { okCommand, cancelCommand }, string.Format(Strings.EnterPassword_Title, host), nameof(EnterPasswordDialog), vm);
            if (result == okCommand)
            {
                rmDevice.PasswordHash = PasswordHashingService.HashPassword(vm.Password ?? string.Empty);
                IoC.Instance.Get<IMessenger>().Send(new RequestImmediateRefreshMessage(rmDevice));
            }

            return Task.CompletedTask;
        }
    }
}
