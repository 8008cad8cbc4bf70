/*
 * Asks the user for a new password for an RM device, showing the dialog on the UI thread. On OK,
 * it stores a hash of the entered password on the device and returns true. Otherwise it returns
 * false and leaves the hash unchanged.
 */
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Dialogs;
using VisuNetCC4.Models;
using VisuNetCC4.Shared.Services;

namespace VisuNetCC4.Services
{
    public class EnterRmPasswordPrompter : IEnterRmPasswordPrompter
    {
        private readonly IDialogService _dialogService;

        public EnterRmPasswordPrompter(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public async Task<bool> PromptUserToEnterPasswordAsync(XmlRMDevice rmDevice)
        {
            var response = MessageResult.Cancel;
            var password = string.Empty;
            // The dialog is created and shown inside the dispatcher call because it needs the UI
            // thread. The response and password are captured in locals and read after the await.
            await System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var enterPasswordViewModel = ViewModelSource.Create<EnterPasswordViewModel>();
                enterPasswordViewModel.Host = $"{rmDevice.HostName}:{rmDevice.Port}";
                response = _dialogService.ShowDialog(MessageButton.OKCancel, $"{rmDevice.HostName}:{rmDevice.Port} - Invalid Password",
                    typeof(EnterPasswordDialog).Name, enterPasswordViewModel);
                password = enterPasswordViewModel.Password;
            });
            if (response == MessageResult.OK)
            {
                // A null password from the dialog is hashed as an empty string.
                password = password ?? string.Empty;
                rmDevice.PasswordHash = PasswordHashingService.HashPassword(password);
                return true;
            }
            return false;
        }
    }
}
