/*
 * Runs a wizard page where the user enters a file-name pattern with {PLACEHOLDER} tokens. The
 * pattern is expanded into one image path per device, all on the network share of the parent
 * wizard's first auto-run script. Every change to ImageName expands the paths again into the
 * Devices items and reruns validation, which sets IsValid and WarningMessage; IsValid in turn
 * enables or disables Next. OnLoaded must run first to set a default pattern and build the device
 * and variable lists. Moving next copies each device's path back into the script with the same
 * serial number.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DevExpress.Mvvm;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Services;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetCC4.Wizards.CaptureImage.Model;
using VisuNetCC4.Wizards.General.Models.FactoryReset;
using Strings = VisuNetCC4.Properties.Strings;

namespace VisuNetCC4.Wizards.CaptureImage.Pages
{
    /// <summary>
    /// Depends on Parent being an IAutoRunScriptWizardViewModel; every method that reads scripts
    /// casts to it, so any other parent type makes those calls throw.
    /// </summary>
    public class ImageNamePageViewModel : PageViewModelBase, ISupportWizardNextCommand, ISupportWizardBackCommand
    {
        #region Fields

        /// <summary>
        /// Starts empty so the pattern is not null before loading; a null later set through the
        /// binding is handled like an empty one by UpdateImagePath.
        /// </summary>
        private string imageName = string.Empty;
        private ProjectService projectService;
        private bool isValid;
        private string warningMessage;

        #endregion

        #region Properties

        /// <summary>
        /// One item per auto-run script, holding its reference device and the resolved ImagePath;
        /// CheckIfValid and FillNewImagePaths read the paths back from these items.
        /// </summary>
        public ObservableCollection<RMDeviceImageItem> Devices { get; } = new ObservableCollection<RMDeviceImageItem>();

        /// <summary>
        /// List of placeholder names with sample values for display; GetImagePathName does its own
        /// expansion and does not read this list.
        /// </summary>
        public ObservableCollection<EnvironmentVariableItem> EnvironmentVariables { get; } =
            new ObservableCollection<EnvironmentVariableItem>();

        #endregion

        #region Constructor

        public ImageNamePageViewModel()
        {
            this.ShowNextButton = true;
            this.ShowBackButton = true;
            this.ShowCancelButton = true;
        }

        #endregion

        #region Bindings

        /// <summary>
        /// Every assignment, including those in OnLoaded, expands all device paths again and
        /// revalidates, so typing updates the warning at once.
        /// </summary>
        public string ImageName
        {
            get => this.imageName;
            set
            {
                this.SetProperty(ref this.imageName, value, nameof(this.ImageName));
                this.UpdateImagePath();
            }
        }

        public bool IsValid
        {
            get => this.isValid;
            set => this.SetProperty(ref this.isValid, value, nameof(this.IsValid));
        }

        public string WarningMessage
        {
            get => this.warningMessage;
            set => this.SetProperty(ref this.warningMessage, value, nameof(this.WarningMessage));
        }

        /// <summary>
        /// Shows a sample pattern next to its expansion for the current year, so
        /// {DATE_YEAR}_MyImage shows as the four-digit year followed by _MyImage.
        /// </summary>
        public string ExampleText1 => $"{{DATE_YEAR}}_MyImage -> {$"{DateTime.Now.Year}_MyImage"}";

        /// <summary>
        /// The d2 format pads month and day to two digits, so month 3 and day 7 appear as 03 and
        /// 07.
        /// </summary>
        public string ExampleText2 =>
            $"001_{{DATE_YEAR}}{{DATE_MONTH}}{{DATE_DAY}}_Backup -> 001_{$"{DateTime.Now.Year}{DateTime.Now.Month:d2}{DateTime.Now.Day:d2}"}_Backup";

        #endregion

        #region Methods

        public override void OnLoaded()
        {
            // Clone captures get a _Clone_ default pattern and every other type a _Backup_
            // default; both expand to year, month, day and host name.
            if (((IAutoRunScriptWizardViewModel) this.Parent).AutoRunType ==
                LanroLin.FactoryReset.Shared.Models.AutoRunScript.AutoRunType.CaptureCloneImage)
            {
                // Setting ImageName already runs UpdateImagePath, but Devices is still empty or
                // left from an earlier load at this point, so the final call below repeats the
                // work.
                this.ImageName = "{DATE_YEAR}{DATE_MONTH}{DATE_DAY}_Clone_{DEVICE_NAME}";
            }
            else
            {
                this.ImageName = "{DATE_YEAR}{DATE_MONTH}{DATE_DAY}_Backup_{DEVICE_NAME}";
            }

            // The lists must be rebuilt before the final UpdateImagePath so that expansion and
            // validation use the current devices.
            this.InitImageList();
            this.InitEnvironmentVariableList();
            this.UpdateImagePath();
        }


        private void InitImageList()
        {
            // Clearing first lets the page load again without duplicate items.
            this.Devices.Clear();
            foreach (AutoRunScriptWrapper autoRunScript in ((IAutoRunScriptWizardViewModel) this.Parent).AutoRunScripts)
            {
                var imageItem = new RMDeviceImageItem(autoRunScript.ReferenceDevice);
                this.Devices.Add(imageItem);
            }
        }

        private void InitEnvironmentVariableList()
        {
            // Device-specific sample values come only from the first script's reference device;
            // with no scripts, only the three date variables are listed.
            var firstAutoRunScript =
                ((IAutoRunScriptWizardViewModel) this.Parent).AutoRunScripts.FirstOrDefault();
            this.EnvironmentVariables.Clear();
            if (firstAutoRunScript != null)
            {
                this.EnvironmentVariables.Add(new EnvironmentVariableItem
                {
                    VariableName = "DEVICE_NAME",
                    VariableValue = firstAutoRunScript.ReferenceDevice.HostName
                });
                this.EnvironmentVariables.Add(new EnvironmentVariableItem
                {
                    VariableName = "SHELL_VERSION",
                    VariableValue = firstAutoRunScript.ReferenceDevice.OfflineData.LastShellVersion
                });
                this.EnvironmentVariables.Add(new EnvironmentVariableItem
                {
                    VariableName = "SERIAL_NUMBER",
                    VariableValue = firstAutoRunScript.ReferenceDevice.OfflineData.ShellInformationData.SerialNumber
                });
            }

            // Dates use the same formats as GetImagePathName, so the listed samples match what the
            // expansion produces on the same day.
            this.EnvironmentVariables.Add(new EnvironmentVariableItem
            {
                VariableName = "DATE_YEAR",
                VariableValue = DateTime.Now.Year.ToString()
            });
            this.EnvironmentVariables.Add(new EnvironmentVariableItem
            {
                VariableName = "DATE_MONTH",
                VariableValue = DateTime.Now.Month.ToString("d2")
            });
            this.EnvironmentVariables.Add(new EnvironmentVariableItem
            {
                VariableName = "DATE_DAY",
                VariableValue = DateTime.Now.Day.ToString("d2")
            });
        }

        private void UpdateImagePath()
        {
            // An empty or null pattern stops here without touching device paths, so the previous
            // ImagePath values stay in place.
            if (string.IsNullOrEmpty(this.ImageName))
            {
                this.WarningMessage = "The pattern cannot be empty.";
                this.IsValid = false;
                return;
            }

            var noImagePathAvailable = false;
            // Each device gets its own expanded path; a failure stores an empty path, but the loop
            // goes on so every item is refreshed.
            foreach (RMDeviceImageItem device in this.Devices)
            {
                var imagePath = this.GetImagePathName(device);
                if (string.IsNullOrEmpty(imagePath))
                {
                    noImagePathAvailable = true;
                }

                device.ImagePath = imagePath;
            }

            // GetImagePathName has already cleared IsValid and set a warning on failure, so
            // returning here keeps that message rather than replacing it with CheckIfValid's
            // result.
            if (noImagePathAvailable)
            {
                return;
            }

            this.IsValid = this.CheckIfValid();
        }


        /// <summary>
        /// Builds share folder plus expanded pattern plus .pfimage for one device. Example: share
        /// \\srv\img becomes \\srv\img\, and pattern {DEVICE_NAME}_{SERIAL_NUMBER} with host PC1
        /// and serial 42 gives \\srv\img\PC1_42.pfimage.
        /// </summary>
        private string GetImagePathName(RMDeviceImageItem device)
        {
            var imagePathName = string.Empty;
            try
            {
                var imageName = this.ImageName;
                var path = string.Empty;

                // The folder always comes from the first script, so every device's image goes to
                // that same share.
                var firstAutoRunScript = ((IAutoRunScriptWizardViewModel) this.Parent).AutoRunScripts.FirstOrDefault();
                if (firstAutoRunScript != null)
                {
                    path = firstAutoRunScript.AutoRunScript.NetworkShareParameters.Path;
                    // A backslash is appended only when missing, so \\srv\img and \\srv\img\ give
                    // the same folder.
                    if (!string.Equals(path.Substring(path.Length - 1, 1), "\\",
                        StringComparison.OrdinalIgnoreCase))
                    {
                        path += "\\";
                    }
                }

                // Tokens are matched ignoring case, so {device_name} also works; any token not
                // listed here stays in the name as typed.
                imageName = Regex.Replace(imageName, "{DEVICE_NAME}", device.ReferencedDevice.HostName,
                    RegexOptions.IgnoreCase);
                imageName = Regex.Replace(imageName, "{DATE_YEAR}", DateTime.Now.Year.ToString(),
                    RegexOptions.IgnoreCase);
                imageName = Regex.Replace(imageName, "{DATE_MONTH}", DateTime.Now.Month.ToString("d2"),
                    RegexOptions.IgnoreCase);
                imageName = Regex.Replace(imageName, "{DATE_DAY}", DateTime.Now.Day.ToString("d2"),
                    RegexOptions.IgnoreCase);
                // Shell version and serial number come from this device's own offline data, unlike
                // the sample list, which shows only the first device's values.
                imageName = Regex.Replace(imageName, "{SHELL_VERSION}",
                    device.ReferencedDevice.OfflineData.LastShellVersion,
                    RegexOptions.IgnoreCase);
                imageName = Regex.Replace(imageName, "{SERIAL_NUMBER}",
                    device.ReferencedDevice.OfflineData.ShellInformationData.SerialNumber,
                    RegexOptions.IgnoreCase);

                imagePathName = Path.Combine(path, $"{imageName}.pfimage");
            }
            catch (ArgumentException ae)
            {
                // Both catch paths clear IsValid, set a warning and return an empty string;
                // UpdateImagePath treats that empty string as the signal to skip CheckIfValid.
                Log.Error(this, "Could not combine Image Name with Path.", ae);
                this.WarningMessage = "Invalid char detected. Use another Name.";
                this.IsValid = false;
                return string.Empty;
            }
            catch (Exception e)
            {
                Log.Error(this, "Could not combine Image Name with Path.", e);
                this.WarningMessage = "Could not generate Image Path.";
                this.IsValid = false;
                return string.Empty;
            }

            return imagePathName;
        }

        /// <summary>
        /// Returns true only if every device passes every check. The first failing check sets the
        /// single warning shown and ends the loop. An exception anywhere gives false, with its
        /// message as the warning.
        /// </summary>
        private bool CheckIfValid()
        {
            try
            {
                var firstAutoRunScript = ((IAutoRunScriptWizardViewModel) this.Parent).AutoRunScripts.FirstOrDefault();
                if (firstAutoRunScript == null)
                {
                    Log.Error(this, "Could not find first firstAutoRunScriptWrapper");
                    return false;
                }

                // Share credentials come from the first script; the password is read from the
                // wrapper's plain-text property.
                var username = firstAutoRunScript.AutoRunScript.NetworkShareParameters.Username;
                var password = firstAutoRunScript.NetworkSharePasswordPlainText;
                var path = firstAutoRunScript.AutoRunScript.NetworkShareParameters.Path;

                // A failed connection is only logged and validation goes on, so the File.Exists
                // checks below then return false for files they cannot reach.
                if (!IoC.Instance.Get<INetworkShareService>().ConnectToNetworkShare(username, password, path))
                {
                    Log.Error(this, $"Could not connect to {path} with the username {username}");
                }

                var checkIsValid = true;
                var warningMessage = string.Empty;
                foreach (RMDeviceImageItem device in this.Devices)
                {
                    // The count includes the device itself, so 1 means unique. Example: if two of
                    // three devices resolve to the same path, ignoring case, each of them counts 2
                    // and the page is invalid.
                    var sameImages = 0;
                    foreach (RMDeviceImageItem d in this.Devices)
                    {
                        if (string.Equals(device.ImagePath, d.ImagePath, StringComparison.OrdinalIgnoreCase))
                        {
                            sameImages++;
                        }
                    }

                    if (sameImages != 1)
                    {
                        checkIsValid = false;
                        warningMessage = Strings.Wizard_CaptureImage_ImageNamePageView_WarningSameName;
                        break;
                    }

                    // An image already at the target path blocks the capture instead of being
                    // overwritten.
                    if (File.Exists(device.ImagePath))
                    {
                        checkIsValid = false;
                        warningMessage =
                            $"{Strings.Wizard_CaptureImage_ImageNamePageView_WarningImageExist} {device.ImagePath}";
                        break;
                    }

                    // Clone captures also check a sibling file: for X_Clone_PC1.pfimage,
                    // X_Clone_PC1_backup.pfimage must not exist either.
                    if (((IAutoRunScriptWizardViewModel) this.Parent).AutoRunType ==
                        LanroLin.FactoryReset.Shared.Models.AutoRunScript.AutoRunType.CaptureCloneImage &&
                        File.Exists(device.ImagePath.Replace(".pfimage", "_backup.pfimage")))
                    {
                        checkIsValid = false;
                        warningMessage =
                            $"{Strings.Wizard_CaptureImage_ImageNamePageView_WarningImageExist} {device.ImagePath.Replace(".pfimage", "_backup.pfimage")}";
                        break;
                    }


                    // The raw pattern is checked first, then the final file name, which also
                    // catches characters brought in by host names, shell versions or serial
                    // numbers.
                    if (!this.CheckFileNameForInvalidChars(this.ImageName))
                    {
                        checkIsValid = false;
                        warningMessage = "File Name not valid. Check the filename for an invalid char.";
                        break;
                    }

                    if (!this.CheckFileNameForInvalidChars(Path.GetFileName(device.ImagePath)))
                    {
                        checkIsValid = false;
                        warningMessage = "File Name not valid. Check the filename for an invalid char.";
                        break;
                    }

                    // The no-spaces rule applies only to devices whose Factory Reset version falls
                    // in the range IsFactoryReset600 accepts.
                    if (this.IsFactoryReset600(device.ReferencedDevice) && device.ImagePath.Contains(" "))
                    {
                        checkIsValid = false;
                        warningMessage =
                            "Factory Reset Version 6.0.0 does not support spaces in the image name. Use a different name or update the Factory Reset.";
                        break;
                    }


                    // Serial numbers must be unique because FillNewImagePaths matches scripts to
                    // devices by serial number.
                    if (this.FindDuplicatedSerialNumbers())
                    {
                        checkIsValid = false;
                        warningMessage =
                            "At least two devices have the same Serial Number. The Wizard needs a unique identifier for each device.";
                        break;
                    }
                }

                // An empty warning is written when all checks pass, which clears any earlier
                // message.
                this.WarningMessage = warningMessage;
                return checkIsValid;
            }
            catch (Exception e)
            {
                Log.Error(this, $"Could not validate Image Name: {e.Message}");
                this.WarningMessage = $"Could not validate Image Name: {e.Message}";
                return false;
            }
        }


        /// <summary>
        /// For each device, counts how many devices share its serial number, ignoring case and
        /// counting itself. Reaching 2 marks a duplicate and ends both loops. Two null serial
        /// numbers also count as equal.
        /// </summary>
        private bool FindDuplicatedSerialNumbers()
        {
            var anyDuplication = false;
            foreach (RMDeviceImageItem checkDevice in this.Devices)
            {
                if (anyDuplication)
                {
                    break;
                }

                var sameDevices = 0;
                foreach (RMDeviceImageItem device in this.Devices)
                {
                    if (!string.Equals(checkDevice.SerialNumber, device.SerialNumber,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    sameDevices++;
                    if (sameDevices >= 2)
                    {
                        anyDuplication = true;
                        break;
                    }
                }
            }

            return anyDuplication;
        }

        private bool IsFactoryReset600(XmlRMDevice device)
        {
            if (device == null || device.OnlineData?.DeviceOnlineData?.FactoryResetVersion == null)
            {
                Log.Debug(this, $"Could not get the online data of device {device?.Name}");
                return false;
            }

            if (!Version.TryParse(device?.OnlineData?.DeviceOnlineData?.FactoryResetVersion, out var frVersion))
            {
                Log.Debug(this, $"Could not parse the Factory Reset Version of device {device.Name}");
                return false;
            }

            if (frVersion == null)
            {
                Log.Debug(this, $"Could not parse the Factory Reset Version of device {device.Name}");
                return false;
            }

            if (frVersion >= new Version(6, 0, 0, 0) && frVersion <= new Version(6, 0, 0, 218))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes each device's resolved path into every script whose serial number matches. With
        /// duplicated serials, a later device would overwrite an earlier one, which CheckIfValid
        /// prevents.
        /// </summary>
        private void FillNewImagePaths()
        {
            foreach (var autoRunScript in ((IAutoRunScriptWizardViewModel) this.Parent).AutoRunScripts)
            {
                foreach (var device in this.Devices)
                {
                    if (string.Equals(autoRunScript.SerialNumber, device.SerialNumber,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        autoRunScript.AutoRunScript.ImageFilePath = device.ImagePath;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for a null or empty name, or when it contains any character from the
        /// platform's invalid file-name set or from the five extra characters added below.
        /// </summary>
        private bool CheckFileNameForInvalidChars(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            var isValid = true;

            var invalidChars = Path.GetInvalidFileNameChars().ToList();
            invalidChars.Add('´');
            invalidChars.Add('`');
            invalidChars.Add('\'');
            invalidChars.Add('@');
            invalidChars.Add('§');

            foreach (var invalidChar in invalidChars)
            {
                if (fileName.Contains(invalidChar))
                {
                    isValid = false;
                    break;
                }
            }

            return isValid;
        }

        #endregion

        #region OS_Bindings

        /// <summary>
        /// Next is enabled exactly when the last validation succeeded.
        /// </summary>
        public bool CanGoForward => this.IsValid;

        public void OnGoForward(CancelEventArgs e)
        {
        }

        /// <summary>
        /// Going back is always allowed, even with an invalid pattern.
        /// </summary>
        public bool CanGoBack => true;

        public void OnGoBack(CancelEventArgs e)
        {
        }


        /// <summary>
        /// Copies the resolved paths into the parent's scripts; until this runs, edits on this page
        /// change only the Devices items.
        /// </summary>
        public override void OnInternalNext(object sender, EventArgs eventArgs)
        {
            this.FillNewImagePaths();
        }

        #endregion
    }
}
