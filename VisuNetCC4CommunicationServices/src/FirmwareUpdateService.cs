using System;
using System.ServiceModel;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Exceptions;
using VisuNetCC4.Models;
using VisuNetCC4.ServiceClient;
using VisuNetLanroLin4ServiceClient.Interfaces;
using VisuNetServiceContracts;
using VisuNetServiceContracts.DataContracts;
using File = System.IO.File;
using FileMode = System.IO.FileMode;

namespace VisuNetCC4.CommunicationServices
{
    /// <summary>
    /// Has no fields, so the three methods share nothing but their arguments; the caller supplies
    /// an open maintenance channel and its callback context.
    /// </summary>
    public class FirmwareUpdateService
    {
        public async Task RemoveOldFirmware(
            ILanroLin4MaintenanceServiceClient channel,
            InstanceContext context,
            XmlRMDevice rmDevice)
        {
            Log.Debug(this, $"Removing old firmware files from {rmDevice.HostName}:{rmDevice.Port}");
            // The Version constructor throws if CurrentServiceVersion is null or not a parsable
            // version string. For major version 1 the share is enabled before removal; other
            // versions go straight to RemoveOldFirmwareFilesAsync.
            if (new Version(rmDevice.OnlineData.CurrentServiceVersion).Major == 1)
            {
                if (!await channel.SetUpdateShareEnableAsync(true))
                {
                    throw new FirmwareUpdateException("Error enabling update share");
                }
            }

            if (!await channel.RemoveOldFirmwareFilesAsync())
            {
                throw new FirmwareUpdateException("Could not remove old firmware files");
            }
        }

        public async Task TransferFirmwareFile(
            ILanroLin4MaintenanceServiceClient channel,
            InstanceContext context,
            XmlRMDevice rmDevice,
            IFileInfo file)
        {
            string filename = file.GetFullName();

            Log.Debug(this, $"Transferring firmware file {file.GetFullName()} to {rmDevice.HostName}:{rmDevice.Port}");
            // Same version test as RemoveOldFirmware: major 1 copies over the share, anything else
            // uploads through the file upload service.
            if (new Version(rmDevice.OnlineData.CurrentServiceVersion).Major == 1)
            {
                if (!await channel.SetUpdateShareEnableAsync(true))
                {
                    throw new FirmwareUpdateException("Error enabling update share");
                }

                using (var sourceStream = File.Open(filename, FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    string destPath = @"\\" + rmDevice.HostName + @"\update\" + filename.Substring(filename.LastIndexOf('\\'));
                    using (var destinationStream = File.Create(destPath))
                    {
                        // The copy finishes and both streams are disposed by the using blocks
                        // before the share is switched off below.
                        await sourceStream.CopyToAsync(destinationStream);
                    }
                }

                if (!await channel.SetUpdateShareEnableAsync(false))
                {
                    throw new FirmwareUpdateException("Error disabling update share");
                }
            }
            else
            {
                // The upload path discovers the endpoint from the host's metadata, then runs the
                // upload inside a client with a five-minute timeout.
                var metadata = await VisuNetCCClient.GetMetadataFromHostAsync(rmDevice.HostName, rmDevice.Port);
                await VisuNetCC4.ServiceClient.VisuNetCCClient.UsingFileUploadServiceClient(metadata, System.TimeSpan.FromMinutes(5), async client =>
                {
                    // The file is opened inside the callback, so the stream stays open for the
                    // whole upload and is closed once UploadFileAsync returns.
                    using (var filestream = File.Open(filename, FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                    {
                        // The message carries the open stream itself, plus the device password
                        // hash and the fixed user name. Filename is file.Name rather than the full
                        // path used for opening.
                        var msg = new FileUploadMessage()
                        {
                            Filename = file.Name,
                            PasswordHash = rmDevice.PasswordHash,
                            User = "Administrator",
                            Path = (int)PathTypeEnum.Update,
                            Append = false,
                            DataStream = filestream,
                        };
                        await client.UploadFileAsync(msg);
                    }
                });
            }
        }

        public async Task PerformUpdate(
            ILanroLin4MaintenanceServiceClient channel,
            InstanceContext context,
            XmlRMDevice rmDevice,
            Action<object, UpdateStatusChangedEventArgs> onUpdateStatusChanged,
            IFileInfo file)
        {
            Log.Debug(this, $"Performing update on {rmDevice.HostName}:{rmDevice.Port}");
            // The context is opened and the callback's UpdateStatusChanged is forwarded before
            // PerformUpdateAsync runs, so status events raised during the update reach
            // onUpdateStatusChanged. The cast throws if the service instance is not a
            // LanroLin4MaintenanceServiceCallback.
            context.Open();
            ((LanroLin4MaintenanceServiceCallback)context.GetServiceInstance()).UpdateStatusChanged += (sender, args) => onUpdateStatusChanged.Invoke(sender, args);
            // strip path from file
            string filename = @"C:\update" + file.GetFullName().Substring(file.GetFullName().LastIndexOf('\\'));
            // perform update
            if (!await channel.PerformUpdateAsync(filename))
                {
                    // Raised only when the device returns false; exceptions from the channel call
                    // propagate unchanged.
                    throw new FirmwareUpdateException("Could not perform update");
                }
            }
    }
}
