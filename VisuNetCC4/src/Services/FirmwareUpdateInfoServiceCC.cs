/*
 * Supplies the base firmware update service with a logger, the path of 7za.exe in the execution
 * folder, and a temporary folder under the user's application data.
 */
using System;
using System.IO;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Services;
using VisuNetCC4.Shared.Interfaces;
using VisuNetCC4.Shared.Services;

namespace VisuNetCC4.Services
{
    internal class FirmwareUpdateInfoServiceCC : FirmwareUpdateInfoServiceBase
    {
        private string Get7zaPath()
        {
            var path = Path.Combine(HelperFunctions.GetExecutionFolder(), "7za.exe");
            Log.Debug(this, $"Packer Path: {path}");

            return path;
        }

        private string GetTempPath()
        {
            // SpecialFolder.ApplicationData is the per-user roaming folder, so the result ends in
            // ...\AppData\Roaming\VisuNetCC.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VisuNetCC");
        }

        protected override void SetParameter()
        {
            Log = IoC.Instance.Get<ILogService>();
            PackerPath = Get7zaPath();
            TmpPath = GetTempPath();
        }
    }
}
