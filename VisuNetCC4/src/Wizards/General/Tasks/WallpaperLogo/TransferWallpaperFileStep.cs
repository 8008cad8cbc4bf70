/*
 * Copies a selected wallpaper image to a device as a wizard step, using
 * WallpaperLogoService.TransferWallpaperFile. A default image item needs no transfer and counts as
 * success. An item without a file name or full path fails with a message showing both values.
 * Other exceptions are logged and reported through MessageCallback, except those that wrap a
 * FaultException.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Services;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Wizards.General.Tasks.WallpaperLogo
{
    internal class TransferWallpaperFileStep : ActionStep
    {
        private readonly string _rmHostName;
        private readonly IImageItem imageItem;

        public TransferWallpaperFileStep(string rmHostName, IImageItem imageItem)
        {
            _rmHostName = rmHostName;
            this.imageItem = imageItem;
        }

        public override string Title => "Transfer Wallpaper";

        public override Action<string> MessageCallback { get; set; }

        protected override async Task<bool> OnExecute(ILanroLin4MaintenanceServiceClient channel,InstanceContext context,
            XmlRMDevice rmDevice)
        {
            try
            {
                MessageCallback("Transfer Wallpaper");

                // The progress message is sent before this check, so the step reports itself even
                // when a default item skips the transfer.
                if (imageItem is ImageItemDefault)
                {
                    return true;
                }


                // The transfer needs both the name and the path, so an empty value is rejected
                // here before any call to the device.
                if (string.IsNullOrEmpty(imageItem.FileName) || string.IsNullOrEmpty(imageItem.FullPath))
                {
                    MessageCallback("Missing infos of the Wallpaper. File Name: " + imageItem.FileName + ", File Path: " + imageItem.FullPath);
                    return false;
                }

                await
                    IoC.Instance.Get<WallpaperLogoService>()
                        .TransferWallpaperFile(channel, context, rmDevice, imageItem.FileName, imageItem.FullPath);
                
            }
            catch (Exception ex) when (!(ex.InnerException is FaultException))
            {
                // Exceptions that wrap a FaultException do not match the filter and reach the
                // caller unchanged.
                Log.Warn(this, "Exception in TransferWallpaperFile()", ex);
                MessageCallback("Transfer Wallpaper failed. Exception: " + ex.Message);
                return false;
            }

            return true;
        }
    }
}
