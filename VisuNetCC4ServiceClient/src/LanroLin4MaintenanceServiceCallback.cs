/*
 * Receives status callbacks from the maintenance service over a duplex channel and passes each one
 * on to subscribers as an UpdateStatusChanged event.
 */
using System;
using System.ServiceModel;
using VisuNetCC4.Infrastructure;
using VisuNetServiceContracts;
using VisuNetServiceContracts.DataContracts;

namespace VisuNetCC4.ServiceClient
{
    /// <summary>
    /// Reentrant lets the service call back while an outgoing call on this channel is still
    /// waiting.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Reentrant)]
    public class LanroLin4MaintenanceServiceCallback :
        ILanroLin4MaintenanceServiceCallback
    {
        public event EventHandler<UpdateStatusChangedEventArgs> UpdateStatusChanged;

        public void OnUpdateStatusChanged(string message, bool enableClose = false, bool isError = false)
        {
            Log.Debug(this, nameof(OnUpdateStatusChanged));
            // With no subscribers, the callback is only logged.
            UpdateStatusChanged?.Invoke(this, new UpdateStatusChangedEventArgs
            {
                EnableClose= enableClose,
                IsError = isError,
                Message = message
            });
        }
    }
}
