using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using LanroLin.FactoryReset.Shared;
using LanroLin.FactoryReset.Shared.Exceptions;
using LanroLin.FactoryReset.Shared.Services;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Messages;
using VisuNetCC4.Models;
using VisuNetCC4.Models.Messages;

namespace VisuNetCC4.Services
{
    /// <summary>
    /// The devices whose factory reset (an image applied or captured) is under way. While a device
    /// is in it, the monitor shows it as in factory reset instead of offline, and the progress
    /// reports it sends reach the device view. It ends when the device is online again after
    /// having been away.
    /// </summary>
    public class FactoryResetStateService : IFactoryResetStateService
    {
        private readonly IMessenger _messenger;
        private readonly ConcurrentDictionary<string, FactoryReset> _resets = new ConcurrentDictionary<string, FactoryReset>(StringComparer.OrdinalIgnoreCase);

        public FactoryResetStateService(IMessenger messenger)
        {
            _messenger = messenger;
            _messenger.Register<StatusChangedMessage>(this, OnStatusChanged);
        }

        public bool IsInsideFactoryResetState(string hostName)
        {
            return _resets.ContainsKey(hostName);
        }

        /// <summary>
        /// Follows the device's progress reports until its factory reset ends.
        /// </summary>
        public void Start(XmlRMDevice device, string actionType)
        {
            var reset = new FactoryReset();
            if (_resets.TryAdd(device.HostName, reset))
            {
                Task.Run(() => FollowReports(device, actionType, reset.Cancel.Token));
            }
        }

        public void Stop(string hostName)
        {
            if (_resets.TryRemove(hostName, out var reset))
            {
                reset.Cancel.Cancel();
            }
        }

        private void OnStatusChanged(StatusChangedMessage message)
        {
            if (!_resets.TryGetValue(message.RmDevice.HostName, out var reset))
            {
                return;
            }

            if (message.Status != ConnectionStatus.Online)
            {
                reset.DeviceWasAway = true;
            }
            else if (reset.DeviceWasAway)
            {
                Stop(message.RmDevice.HostName);
            }
        }

        /// <summary>
        /// The device restarts during the reset and serves its reports anew after each start, so
        /// the connection is made again until the reset ends.
        /// </summary>
        private void FollowReports(XmlRMDevice device, string actionType, CancellationToken cancel)
        {
            var client = new StatusReportClient();
            while (!cancel.IsCancellationRequested)
            {
                try
                {
                    var address = Dns.GetHostAddresses(device.HostName).First(a => a.AddressFamily == AddressFamily.InterNetwork);
                    client.StartClient(address.ToString(), FactoryResetSharedConstants.STATUS_REPORT_HOST_PORT,
                        report => _messenger.Send(new FactoryResetNotificationMessage(device, actionType, report)), cancel);
                }
                catch (Exception ex) when (ex is StatusReportClientConnectionException || ex is SocketException || ex is InvalidOperationException)
                {
                    Log.Debug(this, $"No status report from {device.HostName}: {ex.Message}");
                }

                cancel.WaitHandle.WaitOne(TimeSpan.FromSeconds(5));
            }
        }

        private class FactoryReset
        {
            public CancellationTokenSource Cancel { get; } = new CancellationTokenSource();

            public bool DeviceWasAway { get; set; }
        }
    }
}
