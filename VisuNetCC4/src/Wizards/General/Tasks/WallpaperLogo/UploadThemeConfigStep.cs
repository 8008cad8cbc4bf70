/*
 * Records the chosen wallpaper and logo in a device's offline theme settings and uploads that
 * offline data as a wizard step. After a CC license check, SetSelectedTheme writes the choice into
 * the passed device. That changed device then goes to UploadService.UploadOfflineData, so the
 * upload carries the new theme. The step succeeds only on UploadResult.Success. A missing license,
 * any other upload result or any exception is logged, reported through MessageCallback and returns
 * false.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.DataTypes;
using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Services;
using VisuNetCC4.Services;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Wizards.General.Tasks.WallpaperLogo
{
    internal class UploadThemeConfigStep : ActionStep
    {
        /// <summary>
        /// Both selections are set once in the constructor. SetSelectedTheme throws if either one
        /// is null.
        /// </summary>
        private IImageItem selectedWallpaper;
        private IImageItem selectedLogo;

        public override string Title => "Upload";

        public UploadThemeConfigStep(IImageItem selectedWallpaper, IImageItem selectedLogo)
        {
            this.selectedWallpaper = selectedWallpaper;
            this.selectedLogo = selectedLogo;
        }

        protected RmDeviceServiceLocator RmDeviceServiceLocator { get { return IoC.Instance.Get<RmDeviceServiceLocator>(); } }
        protected override async Task<bool> OnExecute(ILanroLin4MaintenanceServiceClient channel,InstanceContext context,XmlRMDevice rmDevice)
        {
            try
            {
                MessageCallback("Upload Settings");
                var licenseChecker = IoC.Instance.Get<LicenseChecker>();
                if (!licenseChecker.RmHasCCLicense(rmDevice))
                {
                    Log.Warn(this, "Upload Failed, Device has no valid CC license " + rmDevice.HostName);
                    MessageCallback("Upload Failed, Device has no valid CC license " + rmDevice.HostName);
                    return false;
                }
                // This must run before the upload, because the upload sends the device's offline
                // data as it stands. A null selection throws here and is caught below, so the step
                // fails before anything is uploaded.
                rmDevice = SetSelectedTheme(rmDevice);
                //upload
                UploadResultItem uploadResult = await IoC.Instance.Get<UploadService>().UploadOfflineData(channel, rmDevice);

                // Any other result falls through to the warning below and then to the final return
                // false.
                if (uploadResult.Result == UploadResult.Success)
                    return true;

                Log.Warn(this, "Upload Failed " + uploadResult.Message);
                MessageCallback("Upload Failed " + uploadResult.Message);

            }
            catch (Exception ex)
            {
                // This clause has no filter, so every exception ends here, including those
                // SetSelectedTheme throws for a null selection.
                Log.Error(this, "Upload Failed", ex);
                MessageCallback("Upload Failed. Exception: " + ex.Message);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Changes the passed device in place and returns the same instance. Each file name is
        /// added to its available list only when absent, so repeated runs add no duplicates. A
        /// selected name is always present in its available list, except the default item's empty
        /// name, which is no file.
        /// </summary>
        private XmlRMDevice SetSelectedTheme(XmlRMDevice rmDevice)
        {
            // Both null checks run before any change, so a null logo also leaves the device's
            // wallpaper settings untouched.
            if (selectedWallpaper == null)
            {
                throw new Exception("The selected Wallpaper is null.");
            }

            if (selectedLogo == null)
            {
                throw new Exception("The selected Logo is null.");
            }

            // Example: with AvailableWallpapers holding a.png and b.png, selecting c.png appends
            // it and the list has three entries. Selecting a.png leaves the list at two.
            if (!(selectedWallpaper is ImageItemDefault) && !rmDevice.OfflineData.ShellInformationData.Theme.AvailableWallpapers.Contains(selectedWallpaper.FileName))
            {
                rmDevice.OfflineData.ShellInformationData.Theme.AvailableWallpapers.Add(selectedWallpaper.FileName);
            }

            if (!(selectedLogo is ImageItemDefault) && !rmDevice.OfflineData.ShellInformationData.Theme.AvailableLogos.Contains(selectedLogo.FileName))
            {
                rmDevice.OfflineData.ShellInformationData.Theme.AvailableLogos.Add(selectedLogo.FileName);
            }

            // These are assigned whether or not a list changed, and for default items too, so each
            // run replaces the previously selected names.
            rmDevice.OfflineData.ShellInformationData.Theme.SelectedWallpaper = selectedWallpaper.FileName;
            rmDevice.OfflineData.ShellInformationData.Theme.SelectedLogo = selectedLogo.FileName;
            return rmDevice;
        }

        public override Action<string> MessageCallback { get; set; }
    }
}
