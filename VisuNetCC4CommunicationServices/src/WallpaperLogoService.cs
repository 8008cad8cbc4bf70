/*
 * Uploads a local image file to a device as its wallpaper or logo. Both public methods call
 * TransferFile and differ only in the PathTypeEnum they pass. TransferFile fetches service
 * metadata from the device's host and port, opens a file-upload client with the configured
 * connection timeout and streams the file in one message.
 */
using System;
using VisuNetCC4.Infrastructure.Services;
using VisuNetCC4.Models;
using System.ServiceModel;
using VisuNetLanroLin4ServiceClient.Interfaces;
using VisuNetServiceContracts;
using VisuNetCC4.ServiceClient;
using VisuNetCC4.Infrastructure;
using System.IO;
using System.Threading.Tasks;

namespace VisuNetCC4.CommunicationServices
{
    public class WallpaperLogoService
    {
        public async Task TransferWallpaperFile(ILanroLin4MaintenanceServiceClient channel, InstanceContext context, XmlRMDevice rmDevice, string fileName, string fullPath)
        {
            await TransferFile(channel, context, rmDevice, fileName, fullPath, PathTypeEnum.Wallpaper);
        }

        public async Task TransferLogoFile(ILanroLin4MaintenanceServiceClient channel, InstanceContext context, XmlRMDevice rmDevice, string fileName, string fullPath)
        {
            await TransferFile(channel, context, rmDevice, fileName, fullPath, PathTypeEnum.Logo);
        }

        private async Task TransferFile(ILanroLin4MaintenanceServiceClient channel, InstanceContext context, XmlRMDevice rmDevice, string fileName, string fullPath, PathTypeEnum pathEnum)
        {
            Log.Debug(this, $"Transferring image file {fullPath} to {rmDevice.HostName}:{rmDevice.Port}");

            // Metadata is fetched again for every transfer, from the device's HostName and Port.
            var metadata = await VisuNetCCClient.GetMetadataFromHostAsync(rmDevice.HostName, rmDevice.Port);
            // ConnectionTimeout is read from settings on each call and treated as seconds.
            await VisuNetCCClient.UsingFileUploadServiceClient(metadata, TimeSpan.FromSeconds(VisuNetCCSettingsService.Instance.ConnectionTimeout), async (client) =>
            {
                // Opened read-only with FileShare.Read, and disposed only after UploadFileAsync
                // completes, so the stream stays open for the whole upload.
                using (FileStream filestream = File.Open(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Path carries the enum's integer value; Append false sends the file as a
                    // whole, authenticated with the device's stored PasswordHash.
                    FileUploadMessage message = new FileUploadMessage
                    {
                        Filename = fileName,
                        PasswordHash = rmDevice.PasswordHash,
                        User = "Administrator", //always admin 
                        Path = (Int32)pathEnum,
                        Append = false,
                        DataStream = filestream
                    };
                    await client.UploadFileAsync(message);
                }
            });
        }
    }
}
