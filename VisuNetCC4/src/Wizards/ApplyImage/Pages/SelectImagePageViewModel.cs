/*
 * Lets the user choose one .pfimage file per device taken from the parent wizard's auto-run
 * scripts, shows the selected device's data beside the chosen image's data, and allows Next only
 * while every device validates. Validation checks, in order, the path rules, image compatibility,
 * a no-space rule for Factory Reset 6.0.0 up to build 218, and unique serial numbers. Autocomplete
 * runs on a background task, scans the first script's network share and picks the first compatible
 * image per device, passing UI-bound changes through the dispatcher. An ImagePath change
 * re-validates its item, and Next copies the paths into the scripts by serial.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DevExpress.Mvvm;
using LanroLin.FactoryReset.Shared.Models;
using LanroLin.FactoryReset.Shared.Services;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetCC4.Wizards.General.Models.FactoryReset;

namespace VisuNetCC4.Wizards.ApplyImage.Pages
{
    public class SelectImagePageViewModel : PageViewModelBase, ISupportWizardNextCommand, ISupportWizardBackCommand
    {
        private Services.ProjectService projectService;
        private ICommand<RMDeviceImageItem> selectImagePathCommand;
        private RMDeviceImageItem selectedDevice;
        private bool isSelectEnabled;
        /// <summary>
        /// Resolved once in the constructor; used to push collection and item changes onto the UI
        /// thread, since autocomplete makes them from a background task.
        /// </summary>
        private IDispatcher dispatcher;

        public SelectImagePageViewModel()
        {
            ShowNextButton = true;
            ShowBackButton = true;
            ShowCancelButton = true;
            dispatcher = IoC.Instance.Get<IDispatcher>();
            // The command's CanExecute just reads IsSelectEnabled, so picking a file is off while
            // an autocomplete search holds that flag false.
            SelectImagePathCommand = new DelegateCommand<RMDeviceImageItem>(SelectImagePathCommandExecute, CanSelectImagePathCommandExecute);
            AutocompleteCommand = new AsyncCommand(AutocompleteCommandExecute);
            IsSelectEnabled = true;
        }

        /// <summary>
        /// Looked up through the DevExpress service container on every access rather than kept in a
        /// field.
        /// </summary>
        private IOpenFileDialogService fileDialogService
        {
            get { return this.GetService<IOpenFileDialogService>(); }
        }

        public ObservableCollection<RMDeviceImageItem> Devices { get; } = new ObservableCollection<RMDeviceImageItem>();

        public ICommand AutocompleteCommand { get; set; }

        public RMDeviceImageItem SelectedDevice
        {
            get
            {
                return selectedDevice;
            }

            // Every selection change re-raises all twelve comparison properties, so the table
            // follows the newly selected device.
            set
            {
                SetProperty(ref selectedDevice, value, nameof(SelectedDevice));
                dispatcher.Invoke(() => UpdateTableProperties());
            }
        }

        public bool IsSelectEnabled
        {
            get { return isSelectEnabled; }
            set { SetProperty(ref isSelectEnabled, value, nameof(IsSelectEnabled)); }
        }

        /// <summary>
        /// The comparison getters read SelectedDevice directly and so need a selection; each
        /// returns an empty string when the relevant info model, or the field itself, is null.
        /// </summary>
        public string DeviceImageType
        {
            get
            {
                if (SelectedDevice.DeviceInfoFileModel == null)
                {
                    return string.Empty;
                }

                return SelectedDevice.DeviceInfoFileModel.ImageType.ToString();
            }
        }

        /// <summary>
        /// Image-side counterpart of DeviceImageType, read from the model that validation stores on
        /// the item.
        /// </summary>
        public string ImageImageType
        {
            get
            {
                if (SelectedDevice.ImageInfoFileModel == null)
                {
                    return string.Empty;
                }

                return SelectedDevice.ImageInfoFileModel.ImageType.ToString();
            }
        }

        public string DeviceDescription
        {
            get
            {
                if (SelectedDevice.DeviceInfoFileModel == null || SelectedDevice.DeviceInfoFileModel.Description == null)
                {
                    return string.Empty;
                }

                return SelectedDevice.DeviceInfoFileModel.Description;
            }
        }

        public string ImageDescription
        {
            get
            {
                if (SelectedDevice.ImageInfoFileModel == null || SelectedDevice.ImageInfoFileModel.Description == null)
                {
                    return string.Empty;
                }

                return SelectedDevice.ImageInfoFileModel.Description;
            }
        }

        public string DeviceVersion
        {
            get
            {
                if (SelectedDevice.DeviceInfoFileModel == null || SelectedDevice.DeviceInfoFileModel.Version == null)
                {
                    return string.Empty;
                }

                return SelectedDevice.DeviceInfoFileModel.Version;
            }
        }

        public string ImageVersion
        {
            get
            {
                if (SelectedDevice.ImageInfoFileModel == null || SelectedDevice.ImageInfoFileModel.Version == null)
                {
                    return string.Empty;
                }

                return SelectedDevice.ImageInfoFileModel.Version;
            }
        }

        /// <summary>
        /// Versions are joined with a comma and a space, so a list holding 6.1 and 6.2 shows as
        /// 6.1, 6.2.
        /// </summary>
        public string DeviceCompatibleVersions
        {
            get
            {
                if (SelectedDevice.DeviceInfoFileModel == null || SelectedDevice.DeviceInfoFileModel.CompatibleVersions == null)
                {
                    return string.Empty;
                }

                return string.Join(", ", SelectedDevice.DeviceInfoFileModel.CompatibleVersions.ToArray());
            }
        }

        public string ImageCompatibleVersions
        {
            get
            {
                if (SelectedDevice.ImageInfoFileModel == null || SelectedDevice.ImageInfoFileModel.CompatibleVersions == null)
                {
                    return string.Empty;
                }

                return string.Join(", ", SelectedDevice.ImageInfoFileModel.CompatibleVersions.ToArray());
            }
        }

        public string DeviceSerial
        {
            get
            {
                if (SelectedDevice.DeviceInfoFileModel == null || SelectedDevice.DeviceInfoFileModel.Serial == null)
                {
                    return string.Empty;
                }

                return SelectedDevice.DeviceInfoFileModel.Serial;
            }
        }

        public string ImageSerial
        {
            get
            {
                if (SelectedDevice.ImageInfoFileModel == null || SelectedDevice.ImageInfoFileModel.Serial == null)
                {
                    return string.Empty;
                }

                return SelectedDevice.ImageInfoFileModel.Serial;
            }
        }

        public string DeviceTouch
        {
            get
            {
                if (SelectedDevice.DeviceInfoFileModel == null || SelectedDevice.DeviceInfoFileModel.Touch == null)
                {
                    return string.Empty;
                }

                return SelectedDevice.DeviceInfoFileModel.Touch;
            }
        }

        public string ImageTouch
        {
            get
            {
                if (SelectedDevice.ImageInfoFileModel == null || SelectedDevice.ImageInfoFileModel.Touch == null)
                {
                    return string.Empty;
                }

                return SelectedDevice.ImageInfoFileModel.Touch;
            }
        }

        /// <summary>
        /// Rebuilds the list from the parent's scripts on every load and selects the first item, or
        /// null when there are none.
        /// </summary>
        public override void OnLoaded()
        {
            InitImageList();
            SelectedDevice = Devices.FirstOrDefault();
        }

        public ICommand<RMDeviceImageItem> SelectImagePathCommand
        {
            get
            {
                return selectImagePathCommand;
            }

            set
            {
                SetProperty(ref selectImagePathCommand, value, nameof(SelectImagePathCommand));
            }
        }

        private void UpdateTableProperties()
        {
            // These strings must match the property names exactly, or the bound cells stop
            // refreshing.
            RaisePropertiesChanged(
                "DeviceImageType",
                "ImageImageType",
                "DeviceDescription",
                "ImageDescription",
                "DeviceVersion",
                "ImageVersion",
                "DeviceCompatibleVersions",
                "ImageCompatibleVersions",
                "DeviceSerial",
                "ImageSerial",
                "DeviceTouch",
                "ImageTouch");
        }

        /// <summary>
        /// Built from the offline data held on the referenced device, not from the image.
        /// </summary>
        private ImageInfoFileModel GetDeviceInfoModel(RMDeviceImageItem item)
        {
            return CreateFileModelFromDeviceData(item.ReferencedDevice);
        }

        private ImageInfoFileModel GetImageInfoModel(RMDeviceImageItem item)
        {
            // Passes the item's current path and the name ImageInfo.txt to the compatibility
            // service to read the image's info.
            return ImageCompatibilityService.GetImageInfoDataFromPFImage(item.ImagePath, "ImageInfo.txt");
        }

        private void UpdateDeviceInfoModel(RMDeviceImageItem item, ImageInfoFileModel infoModel)
        {
            item.DeviceInfoFileModel = infoModel;
        }

        private void UpdateImageInfoModel(RMDeviceImageItem item, ImageInfoFileModel infoModel)
        {
            item.ImageInfoFileModel = infoModel;
        }

        /// <summary>
        /// Each item is hooked to DeviceList_OnPropertyChanged as it is created, so later ImagePath
        /// changes, manual or from autocomplete, re-validate it; the device column is filled here,
        /// the image column only once validation reads the file.
        /// </summary>
        private void InitImageList()
        {
            Devices.Clear();

            foreach (var autoRunScript in ((IAutoRunScriptWizardViewModel)Parent).AutoRunScripts)
            {
                var deviceImageItem = new RMDeviceImageItem(autoRunScript.ReferenceDevice);
                deviceImageItem.PropertyChanged += DeviceList_OnPropertyChanged;
                Devices.Add(deviceImageItem);

                UpdateDeviceInfoModel(deviceImageItem, GetDeviceInfoModel(deviceImageItem));
            }

            // Sets CanGoForward for the freshly built list; with no scripts the list is empty and
            // Next is allowed.
            ValidateAllDevices();
        }

        private void SearchCompatibleImages()
        {
            // Only the first script's share credentials and folder are used for the whole search.
            AutoRunScriptWrapper autoRunScript = ((IAutoRunScriptWizardViewModel)Parent).AutoRunScripts.FirstOrDefault();

            if (autoRunScript == null)
            {
                return;
            }

            // The password comes from the wrapper's plain-text property, while the user name and
            // path come from the script's share parameters.
            var userName = autoRunScript.AutoRunScript.NetworkShareParameters.Username;
            var password = autoRunScript.NetworkSharePasswordPlainText;
            var path = autoRunScript.AutoRunScript.NetworkShareParameters.Path;

            // A failed connection is only logged; the folder is listed anyway.
            bool success = IoC.Instance.Get<INetworkShareService>().ConnectToNetworkShare(userName, password, path);

            if (!success)
            {
                Log.Error(this, $"Could not connect to {path} with the username {userName}");
            }

            // Lists are emptied first so repeated searches do not pile up duplicate paths.
            foreach (var currentDevice in Devices)
            {
                dispatcher.Invoke(() => currentDevice.CompatibleImages.Clear());
            }

            foreach (var currentImagePath in GetImages(path))
            {
                // An image whose info cannot be read is logged and skipped; the inner try keeps
                // one failing device from stopping the check for the others.
                try
                {
                    ImageInfoFileModel currentImageFileModel = ImageCompatibilityService.GetImageInfoDataFromPFImage(currentImagePath, "ImageInfo.txt");

                    foreach (var currentDevice in Devices)
                    {
                        try
                        {
                            ImageInfoFileModel currentDeviceFileModel = CreateFileModelFromDeviceData(currentDevice.ReferencedDevice);
                            if (ImageCompatibilityService.IsBackupFromDevice(currentDeviceFileModel, currentImageFileModel))
                            {
                                dispatcher.Invoke(() => currentDevice.CompatibleImages.Add(currentImagePath));
                                // Skipping the second test keeps a path from being added twice
                                // when an image is both a backup of the device and compatible with
                                // it.
                                continue;
                            }

                            if (ImageCompatibilityService.IsCompatible(currentDeviceFileModel, currentImageFileModel))
                            {
                                dispatcher.Invoke(() => currentDevice.CompatibleImages.Add(currentImagePath));
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error(this, "Could not create currentDeviceFileModel and check if device is compatible.", ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(this, "Could not get the currentImageFileModel from a PFImage.", ex);
                }
            }

            // The first compatible image becomes the item's path, which, when the item reports the
            // ImagePath change, triggers re-validation through DeviceList_OnPropertyChanged;
            // devices with no match keep their current path.
            foreach (var currentDevice in Devices)
            {
                if (currentDevice.CompatibleImages.Count > 0)
                {
                    dispatcher.Invoke(() => currentDevice.ImagePath = currentDevice.CompatibleImages.FirstOrDefault());
                }
            }
        }

        private ImageInfoFileModel CreateFileModelFromDeviceData(Models.XmlRMDevice device)
        {
            // The device's single image version serves as both Version and the only
            // CompatibleVersions entry, so the device side offers just one version to compare.
            return new ImageInfoFileModel()
            {
                CompatibleVersions = new System.Collections.Generic.List<string>
                {
                    device.OfflineData.ShellInformationData.ImageVersion
                },
                Description = device.OfflineData.ShellInformationData.ImageDescription,
                Serial = device.OfflineData.ShellInformationData.SerialNumber,
                Version = device.OfflineData.ShellInformationData.ImageVersion,
                Touch = device.OfflineData.ShellInformationData.GlobalSettings.SelectedTouchScreenView
            };
        }

        private System.Collections.Generic.List<string> GetImages(string filePath)
        {
            // Only the top folder is listed; the extension is matched in any case, as IsPathValid
            // does.
            return System.IO.Directory.GetFiles(filePath).ToList()
                .Where(x => string.Equals(System.IO.Path.GetExtension(x), ".pfimage", StringComparison.OrdinalIgnoreCase)).ToList();
        }

        private void SelectImagePathCommandExecute(RMDeviceImageItem rmDeviceImageItem)
        {
            // A null item is logged and the command does nothing else.
            if (rmDeviceImageItem == null)
            {
                Log.Error(this, "rmDeviceImageItem is null");
                return;
            }

            // The dialog opens in the folder of the current image, or in the first script's share
            // folder when no image is set (null if the wizard has no scripts).
            string directory = string.Empty;
            if (string.IsNullOrEmpty(rmDeviceImageItem.ImagePath))
            {
                directory = ((IAutoRunScriptWizardViewModel)Parent).AutoRunScripts.FirstOrDefault()?.AutoRunScript.NetworkShareParameters.Path;
            }
            else
            {
                directory = System.IO.Path.GetDirectoryName(rmDeviceImageItem.ImagePath);
            }

            fileDialogService.Title = "Select the image";
            fileDialogService.Filter = "Contoso Images (*.pfimage)|*.pfimage";
            if (fileDialogService.ShowDialog(null, directory))
            {
                // A chosen file sets ImagePath, which the PropertyChanged handler re-validates;
                // the table refreshes even when the dialog is cancelled.
                rmDeviceImageItem.ImagePath = fileDialogService.File.GetFullName();
            }

            UpdateTableProperties();
        }

        private bool CanSelectImagePathCommandExecute(RMDeviceImageItem rmDeviceImageItem)
        {
            return IsSelectEnabled;
        }

        /// <summary>
        /// Creates and starts the task on the default scheduler so the search and file reads run
        /// off the UI thread; the task is returned to the AsyncCommand.
        /// </summary>
        private Task AutocompleteCommandExecute()
        {
            var task = new Task(SearchAndValidateImages);
            task.Start();
            return task;
        }

        private void SearchAndValidateImages()
        {
            // Disabling selection during the search keeps manual picks from interleaving with the
            // background changes; finally restores it even if the search throws.
            IsSelectEnabled = false;
            try
            {
                SearchCompatibleImages();
                ValidateAllDevices();
                UpdateTableProperties();
            }
            finally
            {
                IsSelectEnabled = true;
            }
        }

        private void UpdateAutoRunScriptImagePaths()
        {
            // Matches each device to a script by serial number, ignoring case; a device with a
            // blank path leaves its script unchanged, and break stops at the first match, so only
            // one script per device is written.
            foreach (var device in Devices)
            {
                foreach (var autoRunScript in ((IAutoRunScriptWizardViewModel)Parent).AutoRunScripts)
                {
                    if (string.Equals(device.SerialNumber, autoRunScript.SerialNumber, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrWhiteSpace(device.ImagePath))
                    {
                        autoRunScript.AutoRunScript.ImageFilePath = device.ImagePath;
                        break;
                    }
                }
            }
        }

        private bool IsFactoryReset600(Models.XmlRMDevice device)
        {
            if (device == null || device.OnlineData?.DeviceOnlineData?.FactoryResetVersion == null)
            {
                Log.Debug(this, "Could not get the online data of device " + device.Name);
                return false;
            }

            Version factoryResetDeviceVersion;
            if (!Version.TryParse(device?.OnlineData?.DeviceOnlineData?.FactoryResetVersion, out factoryResetDeviceVersion))
            {
                Log.Debug(this, "Could not parse the Factory Reset Version of device " + device.Name);
                return false;
            }

            if (factoryResetDeviceVersion == null)
            {
                Log.Debug(this, "Could not parse the Factory Reset Version of device " + device.Name);
                return false;
            }

            if (factoryResetDeviceVersion >= new Version(6, 0, 0, 0) && factoryResetDeviceVersion <= new Version(6, 0, 0, 218))
            {
                return true;
            }

            return false;
        }

        private void ValidateAllDevices()
        {
            // Every item is validated with no early exit, so each gets its own message; an empty
            // list leaves Next allowed.
            bool isAllDevicesValid = true;
            foreach (var item in Devices)
            {
                if (!ValidateRMDeviceImageItem(item))
                {
                    isAllDevicesValid = false;
                }
            }

            CanGoForward = isAllDevicesValid;
        }

        private bool ValidateImageIsCompatible(RMDeviceImageItem item)
        {
            ImageInfoFileModel imageInfoModel = GetImageInfoModel(item);
            // Stores the image's info model on the item as a side effect, so the table's image
            // column shows what was read.
            UpdateImageInfoModel(item, imageInfoModel);

            ImageInfoFileModel deviceInfoModel = GetDeviceInfoModel(item);

            // A backup taken from this device is accepted first; otherwise the general
            // compatibility rule decides.
            return ImageCompatibilityService.IsBackupFromDevice(deviceInfoModel, imageInfoModel) ? true : ImageCompatibilityService.IsCompatible(deviceInfoModel, imageInfoModel);
        }

        ///// <summary>
        ///// This methode validates if a image is compatible with the Factory Reset 6.0
        ///// Spaces are not allowed inside the img name for devices with FactoryReset Version 6.0.0 up to build 218
        ///// </summary>
        ///// <param name="item">the image item</param>
        ///// <returns>the error message, or an empty string if the name is supported</returns>
        private string ValidateImageNameIsCompatible(RMDeviceImageItem item)
        {
            string errorMessage = string.Empty;

            // The space test runs on the full path, so a space in any folder name triggers the
            // message too.
            if (IsFactoryReset600(item.ReferencedDevice) && item.ImagePath.Contains(' '))
            {
                errorMessage = "Factory Reset Version 6.0.0 does not support spaces in the image name. Use a different name or update the Factory Reset.";
            }

            return errorMessage;
        }

        private bool ValidateRMDeviceImageItem(RMDeviceImageItem item)
        {
            // Checks run in a fixed order and stop at the first failure; the path check comes
            // first because the next step reads the image file.
            if (!IsPathValid(item.ImagePath))
            {
                dispatcher.Invoke(() =>
                                {
                                    item.ValidationError = true;
                                    item.ValidationMessage = "Image Path not valid. Check if the file exists or an invalid char is in the path. E.g. #";
                                });

                // Blanking the stored image model clears the image column for a path that no
                // longer validates.
                if (item != null && item.ImageInfoFileModel != null)
                {
                    item.ImageInfoFileModel.CompatibleVersions?.Clear();
                    item.ImageInfoFileModel.Description = string.Empty;
                    item.ImageInfoFileModel.ImageType = ImageType.Unknown;
                    item.ImageInfoFileModel.Serial = string.Empty;
                    item.ImageInfoFileModel.Touch = string.Empty;
                    item.ImageInfoFileModel.Version = string.Empty;
                }

                return false;
            }

            if (!ValidateImageIsCompatible(item))
            {
                dispatcher.Invoke(() =>
                                {
                                    item.ValidationError = true;
                                    item.ValidationMessage = "Image is not compatible.";
                                });

                return false;
            }

            string imageNameError = ValidateImageNameIsCompatible(item);

            if (!string.IsNullOrEmpty(imageNameError))
            {
                dispatcher.Invoke(() =>
                                {
                                    item.ValidationError = true;
                                    item.ValidationMessage = imageNameError;
                                });

                return false;
            }

            // Placed last, so a duplicate serial is reported only for items that pass every image
            // check.
            if (IsSerialNumberDuplicated(item.SerialNumber))
            {
                dispatcher.Invoke(() =>
                {
                    item.ValidationError = true;
                    item.ValidationMessage = "Duplicated Serial Number found. The Wizard needs a unique identifier for each device.";
                });

                return false;
            }

            // Message updates go through the dispatcher because this runs both on the UI thread
            // and from the autocomplete task.
            dispatcher.Invoke(() =>
            {
                item.ValidationError = false;
                item.ValidationMessage = "Image is valid.";
            });

            return true;
        }

        /// <summary>
        /// The item's own entry counts once, so a second match means a duplicate: serials A, a and
        /// B make A duplicated under the case-insensitive match, and two null serials also count as
        /// equal.
        /// </summary>
        private bool IsSerialNumberDuplicated(string serialNumber)
        {
            bool foundDuplicatedSerial = false;
            int count = 0;
            foreach (var currentDevice in Devices)
            {
                if (string.Equals(serialNumber, currentDevice.SerialNumber, StringComparison.OrdinalIgnoreCase))
                {
                    count++;
                    if (count >= 2)
                    {
                        foundDuplicatedSerial = true;
                        break;
                    }
                }
            }

            return foundDuplicatedSerial;
        }

        /// <summary>
        /// A valid path names an existing file, ends in .pfimage in any case, starts with a UNC
        /// prefix and has no #; e.g. C:\img\x.pfimage fails the prefix rule and
        /// \\srv\share\a#1.pfimage fails the last one, and any exception also yields false.
        /// </summary>
        private bool IsPathValid(string imagePath)
        {
            try
            {
                if (!System.IO.File.Exists(imagePath))
                {
                    return false;
                }

                if (!string.Equals(System.IO.Path.GetExtension(imagePath), ".pfimage", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                if (!imagePath.StartsWith(@"\\"))
                {
                    return false;
                }

                if (imagePath.Contains('#'))
                {
                    Log.Error(this, "Incompatible char inside image path detected: #");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, "Path is not valid.", ex);
                return false;
            }

            return true;
        }

        protected void DeviceList_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The exact-type test ignores other senders, and only ImagePath changes trigger
            // re-validation.
            if (sender.GetType() == typeof(RMDeviceImageItem) && string.Equals(e.PropertyName, nameof(RMDeviceImageItem.ImagePath), StringComparison.OrdinalIgnoreCase))
            {
                ValidateRMDeviceImageItem((RMDeviceImageItem)sender);

                UpdateTableProperties();

                // Next is recomputed from the stored ValidationError flags of all items, while
                // only the changed item is re-validated here.
                var devicesWithValidationError = Devices.Where(x => x.ValidationError).ToList();
                if (devicesWithValidationError.Count > 0)
                {
                    CanGoForward = false;
                }
                else
                {
                    CanGoForward = true;
                }
            }
        }

        /// <summary>
        /// Copies the chosen paths into the scripts just before moving on; within this page this is
        /// the only place the scripts' ImageFilePath is written.
        /// </summary>
        public override void OnInternalNext(object sender, EventArgs eventArgs)
        {
            UpdateAutoRunScriptImagePaths();
        }

        /// <summary>
        /// Set by ValidateAllDevices and by the ImagePath handler; true only while no item carries
        /// a validation error.
        /// </summary>
        public bool CanGoForward { get; private set; }

        /// <summary>
        /// Neither navigation hook does any work; the chosen paths are written in OnInternalNext
        /// instead, and going back is always allowed.
        /// </summary>
        public void OnGoForward(System.ComponentModel.CancelEventArgs e)
        {
        }

        public bool CanGoBack
        {
            get { return true; }
        }

        public void OnGoBack(System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
