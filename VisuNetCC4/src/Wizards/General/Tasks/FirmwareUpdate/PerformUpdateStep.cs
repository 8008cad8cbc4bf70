/*
 * Runs the firmware update on a device as one wizard step and turns its outcome into true or
 * false. The step hands FirmwareUpdateService.PerformUpdate a status handler. Each status marked
 * as an error goes to MessageCallback and sets errorInExecution, which is read once the awaited
 * call returns.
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
using VisuNetServiceContracts;
using VisuNetServiceContracts.DataContracts;

namespace VisuNetCC4.Wizards.General.Tasks.FirmwareUpdate
{
    internal class PerformUpdateStep : ActionStep
    {
        private readonly IFileInfo _fileInfo;

        public override string Title => "Perform Update";

        public PerformUpdateStep(IFileInfo fileInfo)
        {
            _fileInfo = fileInfo;
        }

        /// <summary>
        /// The status handler writes this flag during the awaited update, and the code reads it
        /// afterwards. It is reset at the start of each run so that an error from an earlier run
        /// does not fail the next one.
        /// </summary>
        private bool errorInExecution;

        protected override async Task<bool> OnExecute(ILanroLin4MaintenanceServiceClient channel,InstanceContext context,XmlRMDevice rmDevice)
        {
            errorInExecution = false;

            try
            {
                Action<object, UpdateStatusChangedEventArgs> onUpdateStatusChange = (sender, args) =>
                {
                    if (args.IsError)
                    {
                        MessageCallback(args.Message);
                        errorInExecution = true;
                    }
                };

                await
                    IoC.Instance.Get<FirmwareUpdateService>()
                        .PerformUpdate(channel, context, rmDevice, onUpdateStatusChange, _fileInfo);
            }
            catch (Exception ex) when (!(ex.InnerException is FaultException))
            {
                // Exceptions whose inner exception is a FaultException fail this filter and
                // propagate to the caller. Any other exception is only logged and fails the step,
                // with nothing sent to MessageCallback.
                Log.Warn(this, "Exception in PerformFirmwareUpdate()", ex);
                return false;
            }
            if (errorInExecution == true)
            {
                return false;
            }
            return true;
        }

        public override Action<string> MessageCallback { get; set; }
    }
}
