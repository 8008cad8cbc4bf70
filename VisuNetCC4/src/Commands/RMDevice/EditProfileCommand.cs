/*
 * Opens the editor that fits a given profile item and saves the edited profile on OK. A factory
 * picks the view type and view-model creator for the profile. Execute stores the view model in a
 * field so OnOk, run by the OK button, can save it and fold its dirty flag into the device's. If
 * the factory has no editor for the profile, nothing happens.
 */
namespace VisuNetCC4.Commands.RMDevice
{
    using System.ComponentModel;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.POCO;
    using ProfileDialogs;
    using ProfileDialogs.Common;
    using Properties;
    using Resources;
    using Views.RMDevices.DataTypes;
    using VisuNetCC4.Models;
    using VisuNetCC4.Views;

    public class EditProfileCommand
    {
        #region Fields

        private readonly IDialogService _dialogService;
        private readonly XmlRMDevice _rm;
        private EditProfileBaseViewModel _vm;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EditProfileCommand" /> class.
        /// </summary>
        public EditProfileCommand(IDialogService dialogService, XmlRMDevice rm)
        {
            _dialogService = dialogService;
            _rm = rm;
        }
        #endregion

        #region Methods

        public void Execute(Views.RMDevices.DataTypes.ProfileItem profile)
        {
            EditProfileDialogInfo info = ProfileEditDialogInfoFactory.GetDialogTypeAndViewModelForProfileItem(profile);
            if (info == null)
            {
                return;
            }
            var dialogType = info.ViewType;
            this._vm = info.CreateViewModel(profile, _rm);

            // OK is enabled only while the view model reports valid input.
            var okCommand = new UICommand { Caption = Strings.DialogButton_Okay, IsDefault = true, Command = new DelegateCommand<CancelEventArgs>(e => this.OnOk(e), e => this._vm.IsValid), IsCancel = false };
            var cancelCommand = new UICommand { Caption = Strings.DialogButton_Cancel, IsCancel = true };

            // Closing through OK sets the device dirty unconditionally, on top of whatever OnOk
            // set.
            if (_dialogService.ShowDialog(new[] { okCommand, cancelCommand }, VisuNetCC4.Resources.EditProfile.EditProfileDialogTitle, dialogType.FullName, this._vm) == okCommand)
            {
                _rm.IsDirty = true;
            }
        }

        /// <summary>
        /// Saves the edited profile.
        /// </summary>
        /// <param name="e">The cancel event arguments.</param>
        public void OnOk(CancelEventArgs e)
        {
            // Save runs first so the view model's IsDirty reflects the edit; the OR below never
            // clears a device that was already dirty.
            this._vm.Save();
            // We have to set the RM-Device as dirty, and we do it by assigning the IsDirty property of our xmlRMDevice.
            this._rm.IsDirty = this._rm.IsDirty || this._vm.IsDirty;
        }
        #endregion
    }
}
