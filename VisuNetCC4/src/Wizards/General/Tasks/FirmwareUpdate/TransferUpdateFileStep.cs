/*
 * Copies a firmware file to a device as a wizard step, using
 * FirmwareUpdateService.TransferFirmwareFile. It reports progress and failure through
 * MessageCallback. The step returns true once the awaited transfer completes without throwing.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Services;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Wizards.General.Tasks.FirmwareUpdate
{
    internal class TransferUpdateFileStep:ActionStep
    {
        private readonly string _rmHostName;
        private readonly IFileInfo _file;


        private string FileName => _file.GetFullName().Substring(_file.GetFullName().LastIndexOf('\\'));


        public TransferUpdateFileStep(string rmHostName, IFileInfo file)
        {
            _rmHostName = rmHostName;
            _file = file;
        }

        public override string Title => "Transfer File";

        public override Action<string> MessageCallback { get; set; }

        protected override async Task<bool> OnExecute(ILanroLin4MaintenanceServiceClient channel, InstanceContext context, XmlRMDevice rmDevice)
        {
            try
            {
                MessageCallback("Transfer File");

                await
                    IoC.Instance.Get<FirmwareUpdateService>()
                        .TransferFirmwareFile(channel, context, rmDevice, _file);
            }
            catch (Exception ex) when (!(ex.InnerException is FaultException))
            {
                // Exceptions that wrap a FaultException are not caught and propagate. All others
                // fail the step and pass their message to MessageCallback.
                Log.Warn(this, "Exception in TransferFirmwareFile()", ex);
                MessageCallback("Could not transfer file: "+ex.Message);
                return false;
            }
            return true;
        }
    }
}
