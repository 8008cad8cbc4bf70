/*
 * Lets the user choose a firmware update file and stores its path in the wizard's shared firmware
 * update model. OnLoaded seeds the path from that model, the file dialog or a binding changes it,
 * and OnInternalNext writes it back as a wrapped file.
 */
namespace VisuNetCC4.Wizards.FirmwareUpdate.Pages {
    using System;
    using System.ComponentModel;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.DataAnnotations;
    using DevExpress.Mvvm.UI;
    using VisuNetCC4.Wizards.FirmwareUpdate.Models;

    public class SelectFirmwareFilePageViewModel: PageViewModelBase, ISupportWizardNextCommand {
        private string _firmwareUpdatePath;
        private ActionFirmwareUpdateModel model;

        public SelectFirmwareFilePageViewModel() {
            ShowBackButton = false;
            ShowNextButton = true;
            ShowCancelButton = true;
        }

        public string FirmwareUpdatePath {
            get { return _firmwareUpdatePath; }
            set {
                SetProperty(ref _firmwareUpdatePath, value, nameof(FirmwareUpdatePath));
                // CanGoForward is computed from the path, so it must be re-announced here or the
                // Next state would go stale.
                RaisePropertyChanged(nameof(CanGoForward));
            }
        }

        IOpenFileDialogService FileDialogService => this.GetService<IOpenFileDialogService>();

        [Command]
        public void OpenFileDialog() {
            FileDialogService.Filter = "RM Shell Update Files (*.pf4.rmi; *.pf5.rmi)|*.pf4.rmi; *.pf5.rmi";
            if(FileDialogService.ShowDialog()) {
                // The path changes only when the dialog is confirmed; cancelling keeps the
                // previous value.
                FirmwareUpdatePath = FileDialogService.File.GetFullName();
            }
        }

        public override void OnLoaded() {
            // In the designer the cast of the parent's action model is skipped.
            if(IsInDesignMode)
                return;

            model = (ActionFirmwareUpdateModel)Parent.ActionModel;
            // If the model holds no file yet, the path becomes null and forwarding stays disabled.
            FirmwareUpdatePath = model.FirmwareUpdateFilePath?.GetFullName();
        }

        public override void OnInternalNext(object sender, EventArgs eventArgs) {
            ((ActionFirmwareUpdateModel)Parent.ActionModel).FirmwareUpdateFilePath = new FileInfoWrapper(new System.IO.FileInfo(FirmwareUpdatePath));
        }

        /// <summary>
        /// A null or empty path, such as "", returns false.
        /// </summary>
        public bool CanGoForward => !string.IsNullOrEmpty(FirmwareUpdatePath);

        public void OnGoForward(CancelEventArgs e) {
        }
    }
}
