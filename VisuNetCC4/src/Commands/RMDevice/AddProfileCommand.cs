/*
 * Lets the user pick a profile type for one device in a modal dialog and, on OK, appends a new
 * profile built from that type to the device's offline shell data. Execute builds the view model
 * and two dialog buttons. The OK button's command passes the selected prototype to AddProfile, and
 * its can-execute check keeps OK disabled until a profile is selected. AddProfile replaces the
 * profile array with a copy that has one more entry, then marks the device dirty.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using VisuNetCC4.Dialogs;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetServiceContracts;
using System.Windows;
using DevExpress.Mvvm.POCO;

namespace VisuNetCC4.Commands.RMDevice
{
    public class AddProfileCommand
    {
        private readonly IDialogService _dialogService;
        private readonly IMessenger _messenger;
        private readonly XmlRMDevice _rm;

        public AddProfileCommand(IDialogService dialogService, IMessenger messenger, XmlRMDevice rm)
        {
            _dialogService = dialogService;
            _messenger = messenger;
            _rm = rm;
        }

        public bool Execute()
        {
            AddProfileViewModel viewModel = ViewModelSource.Create(() => new AddProfileViewModel(_rm));

            var caption = $"{_rm.HostName}:{_rm.Port} - Create Profile";
            // OK stays disabled while nothing is selected; the CancelEventArgs argument is
            // ignored.
            var addCommand = new UICommand { Caption = Strings.DialogButton_Okay, IsDefault = true, Command = new DelegateCommand<System.ComponentModel.CancelEventArgs>(x => AddProfile(viewModel.SelectedProfile.Source), x => viewModel.SelectedProfile != null), IsCancel = false, Id = MessageBoxResult.OK };
            var cancelCommand = new UICommand { Caption = Strings.DialogButton_Cancel, IsDefault = false, IsCancel = true, Id = MessageBoxResult.Cancel };
            // Returns true only when the dialog was closed through the OK button, compared by
            // reference to addCommand.
            return _dialogService.ShowDialog(new List<UICommand> { addCommand, cancelCommand }, caption, typeof(AddProfileView).Name, viewModel) == addCommand;
        }

        private void AddProfile(ProfileTypeInformation profilePrototype)
        {
            if (profilePrototype == null)
            {
                return;
            }

            // Each call makes a new GUID, so adding the same type twice gives two distinct
            // profiles. A prototype without an assembly version falls back to the device's last
            // service version.
            var newProfile = new ProfileInformation
            {
                Name = profilePrototype.Name,
                Guid = System.Guid.NewGuid().ToString(),
                SettingsXml = profilePrototype.SettingsXml,
                Type = profilePrototype.Type,
                AssemblyVersion = profilePrototype.AssemblyVersion ?? _rm.OfflineData.LastServiceVersion
            };

            // Arrays have a fixed size, so the list is rebuilt: with 3 existing profiles the
            // result is a new 4-element array ending with newProfile.
            _rm.OfflineData.ShellInformationData.ProfilesInfo = _rm.OfflineData.ShellInformationData.ProfilesInfo.Concat(new[] { newProfile }).ToArray();

            // We have to set the RM-Device as dirty, and we do it by assigning the IsDirty property of our xmlRMDevice.
            _rm.IsDirty = true;
        }
    }
}
