/*
 * Shows and stores the Backup or Clone choice for image capture. OnLoaded sets the two option
 * flags from the wizard's stored type and computes IsWindowsPasswordCompatible from the target
 * devices' versions. Leaving the page by Next or Back calls UpdateAutoRunScripts, which writes the
 * chosen type to the wizard and to each script. ImageNamePageViewModel reads that wizard-level
 * type in its OnLoaded to choose its default pattern and its clone-only file check.
 */
using System;
using System.ComponentModel;
using DevExpress.Mvvm;
using LanroLin.FactoryReset.Shared.Models.AutoRunScript;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Wizards.General.Models.FactoryReset;

namespace VisuNetCC4.Wizards.CaptureImage.Pages
{
    /// <summary>
    /// Lets the user pick Backup or Clone and pushes that choice to the wizard and every script.
    /// </summary>
    public class SelectImageTypePageViewModel : PageViewModelBase, ISupportWizardNextCommand
    {
        #region Fields

        /// <summary>
        /// Both flags start true, so CanGoForward stays false until OnLoaded clears one of them.
        /// </summary>
        private bool isBackupImageEnabled = true;
        private bool isCloneImageEnabled = true;
        /// <summary>
        /// Stays false until OnLoaded computes it from the devices.
        /// </summary>
        private bool isWindowsPasswordCompatible;

        #endregion

        #region Constructor

        public SelectImageTypePageViewModel()
        {
            this.ShowBackButton = true;
            this.ShowNextButton = true;
            this.ShowCancelButton = true;
        }

        #endregion

        #region Bindings

        public bool IsBackupImageEnabled
        {
            get => this.isBackupImageEnabled;
            set => this.SetProperty(ref this.isBackupImageEnabled, value, nameof(this.IsBackupImageEnabled));
        }

        public bool IsCloneImageEnabled
        {
            get => this.isCloneImageEnabled;
            set => this.SetProperty(ref this.isCloneImageEnabled, value, nameof(this.IsCloneImageEnabled));
        }

        public bool IsWindowsPasswordCompatible
        {
            get => this.isWindowsPasswordCompatible;
            set =>
                this.SetProperty(ref this.isWindowsPasswordCompatible, value,
                    nameof(this.IsWindowsPasswordCompatible));
        }

        #endregion

        #region Methods

        /// <summary>
        /// The Unknown initial value is always replaced: Backup when that option is set, otherwise
        /// Clone.
        /// </summary>
        private void UpdateAutoRunScripts()
        {
            var autoRunType = AutoRunType.Unknown;
            // Only IsBackupImageEnabled is read here. If both flags are false, the result is
            // Clone. CanGoForward blocks Next in that case, but Back still writes Clone.
            if (this.IsBackupImageEnabled)
            {
                autoRunType = AutoRunType.CaptureBackupImage;
            }
            else
            {
                autoRunType = AutoRunType.CaptureCloneImage;
            }

            ((IAutoRunScriptWizardViewModel) this.Parent).AutoRunType = autoRunType;
            // Every script gets the same type as the wizard, so the two values stay in step.
            foreach (AutoRunScriptWrapper autoRunScriptWrapper in ((IAutoRunScriptWizardViewModel) this.Parent)
                .AutoRunScripts)
            {
                autoRunScriptWrapper.AutoRunScript.AutoRunType = autoRunType;
            }
        }

        /// <summary>
        /// Any stored type other than Backup, including Unknown, preselects Clone.
        /// </summary>
        public override void OnLoaded()
        {
            if (((IAutoRunScriptWizardViewModel) this.Parent).AutoRunType == AutoRunType.CaptureBackupImage)
            {
                this.IsBackupImageEnabled = true;
                this.IsCloneImageEnabled = false;
            }
            else
            {
                this.IsBackupImageEnabled = false;
                this.IsCloneImageEnabled = true;
            }

            // Computed once per load from the devices present at that time.
            this.IsWindowsPasswordCompatible = this.CheckIfWindowsPasswordCompatible();
        }

        private bool CheckIfWindowsPasswordCompatible()
        {
            // Starts true, so an empty device list keeps it true. A device whose version strings
            // do not parse is skipped instead of being counted as incompatible.
            var isCompatible = true;
            try
            {
                foreach (XmlRMDevice device in this.Parent.OriginalTargetDevices)
                {
                    // A null link in the OnlineData chain throws here. The catch below logs it and
                    // returns whatever value isCompatible held at that point.
                    if (!Version.TryParse(device.OnlineData.DeviceOnlineData.FactoryResetVersion,
                        out var factoryResetVersion))
                    {
                        Log.Error(this, $"Could not parse the Factory Reset Version of {device.Name}");
                        continue;
                    }

                    if (!Version.TryParse(device.OnlineData.DeviceOnlineData.ShellVersion, out var shellVersion))
                    {
                        Log.Error(this, $"Could not parse the Shell Version of {device.Name}");
                        continue;
                    }

                    if (factoryResetVersion > new Version(6, 0, 0) &&
                        factoryResetVersion <= new Version(6, 0, 0, 218))
                    {
                        isCompatible = false;
                        break;
                    }

                    if (shellVersion <= new Version(5, 3, 0, 928))
                    {
                        isCompatible = false;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(this, "Error while checking the compatibility with the windows password.", e);
            }


            return isCompatible;
        }

        #endregion

        #region OS_Bindings

        /// <summary>
        /// Exactly one of the two options must be set.
        /// </summary>
        public bool CanGoForward => (this.IsBackupImageEnabled || this.IsCloneImageEnabled) &&
                                    (!this.IsBackupImageEnabled || !this.IsCloneImageEnabled);

        public void OnGoForward(CancelEventArgs e)
        {
        }


        public override void OnInternalNext(object sender, EventArgs eventArgs)
        {
            // Next writes the selection before the wizard moves to the following page.
            this.UpdateAutoRunScripts();
        }


        /// <summary>
        /// Also runs on Back, so the chosen type is stored in the wizard whichever way the page is
        /// left.
        /// </summary>
        public override void OnInternalBack(object sender, EventArgs eventArgs)
        {
            this.UpdateAutoRunScripts();
        }

        #endregion
    }
}
