namespace VisuNetCC4.Commands.RMDevice
{
    using System;
    using System.Collections.ObjectModel;
    using DevExpress.Mvvm;
    using VisuNetCC4.Dialogs;
    using VisuNetCC4.Infrastructure;
    using VisuNetCC4.Properties;

    /// <summary>
    /// Asks for a licence key and adds it to the given list. OK adds only a key that is new to the
    /// list and that the licence service accepts for the shell version.
    /// </summary>
    public class AddLicenseCommand
    {
        private readonly ObservableCollection<string> _licenses;
        private readonly string _shellVersion;

        public AddLicenseCommand(ObservableCollection<string> licenses, string shellVersion)
        {
            _licenses = licenses;
            _shellVersion = shellVersion;
        }

        public void Execute()
        {
            // A missing or malformed shell version is judged as 1.0.0, which no Pro feature needs.
            if (!Version.TryParse(_shellVersion, out var shellVersion))
            {
                shellVersion = new Version(1, 0, 0);
            }

            var vm = new AddLicenseKeyViewModel(shellVersion) { Licenses = _licenses };
            var okCommand = new UICommand { Id = MessageResult.OK, Caption = Strings.DialogButton_Okay, IsDefault = true, Command = new DelegateCommand(() => _licenses.Add(vm.LicenseKey), () => IsValid(vm)) };
            var cancelCommand = new UICommand { Id = MessageResult.Cancel, Caption = Strings.DialogButton_Cancel, IsCancel = true };
            IoC.Instance.Get<IDialogService>().ShowDialog(new[] { okCommand, cancelCommand }, Strings.AddLicenseKey_Title, nameof(AddLicenseKeyDialog), vm);
        }

        private static bool IsValid(AddLicenseKeyViewModel vm)
        {
            return !string.IsNullOrWhiteSpace(vm.LicenseKey) && vm[nameof(vm.LicenseKey)] == null;
        }
    }
}
