/*
 * Keeps device online data current by queuing devices and refreshing them on background consumer
 * tasks. Poll, called from subclasses, routes each device not already queued into a high-priority,
 * online or offline BufferBlock and records it in inBuffer. ClearAllAndRestartTasks runs at
 * construction and on new-project and project-loaded messages; it cancels the running consumers,
 * empties the queues and starts fresh consumers. Each consumer receives a device, refreshes it
 * through the RmDeviceService from the locator, pauses RefreshCycleTimeout seconds and only then
 * frees the device for re-queuing. inProgress stops two refreshes of one device from overlapping,
 * including refreshes requested by RequestImmediateRefreshMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using DevExpress.Mvvm;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Extensions;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Infrastructure.Messages;
using VisuNetCC4.Models;
using VisuNetServiceContracts;

namespace VisuNetCC4.CommunicationServices.Monitoring
{
    public abstract class RmDeviceAsyncMonitoringService : IRmDeviceMonitoringService
    {
        private readonly IRmDeviceLister rmDeviceLister;
        private readonly RmDeviceServiceLocator rmDeviceServiceLocator;
        private readonly IRmDeviceMonitoringServiceSettingProvider settingsProvider;
        private readonly IMessenger messenger;
        private readonly IDispatcher dispatcher;

        private CancellationTokenSource cancelSource;
        /// <summary>
        /// Devices whose RefreshAsync is running; a failed Add makes a second refresh of the same
        /// device return at once.
        /// </summary>
        private readonly ConcurrentHashSet<XmlRMDevice> inProgress = new ConcurrentHashSet<XmlRMDevice>();

        /// <summary>
        /// Devices waiting in a buffer or in their post-refresh pause; Poll skips these so they are
        /// not queued twice.
        /// </summary>
        private readonly ConcurrentHashSet<XmlRMDevice> inBuffer = new ConcurrentHashSet<XmlRMDevice>();

        private readonly BufferBlock<XmlRMDevice> highPrioBuffer = new BufferBlock<XmlRMDevice>();
        private readonly BufferBlock<XmlRMDevice> onlineBuffer = new BufferBlock<XmlRMDevice>();
        private readonly BufferBlock<XmlRMDevice> offlineBuffer = new BufferBlock<XmlRMDevice>();

        /// <summary>
        /// Read on every delay, so a changed setting applies from the next pause;
        /// RefreshCycleTimeout 5 gives 5 seconds.
        /// </summary>
        private TimeSpan MinimumUpdateInterval => TimeSpan.FromSeconds(settingsProvider.RefreshCycleTimeout);

        protected RmDeviceAsyncMonitoringService(RmDeviceServiceLocator rmDeviceServiceLocator, IRmDeviceLister rmDeviceLister, IRmDeviceMonitoringServiceSettingProvider settingsProvider, IDispatcher dispatcher, IMessenger messenger)
        {
            this.rmDeviceServiceLocator = rmDeviceServiceLocator;
            this.rmDeviceLister = rmDeviceLister;
            this.settingsProvider = settingsProvider;
            this.messenger = messenger;
            this.dispatcher = dispatcher;

            // Handlers are registered before the first consumers start.
            SubscribeToMessages();
            ClearAllAndRestartTasks();
        }

        /// <summary>
        /// A restart ends an old consumer through its own token, because ReceiveAsync or Delay then
        /// throws OperationCanceledException. The while test reads the cancelSource field, which
        /// after a restart already holds the new source.
        /// </summary>
        private async Task Consumer(BufferBlock<XmlRMDevice> buffer, CancellationToken cancelToken)
        {
            var taskId = Task.CurrentId;
            Log.Debug(this, $"Started Consumer Task {taskId}");
            try
            {
                while (!cancelSource.IsCancellationRequested)
                {
                    var device = await buffer.ReceiveAsync(cancelToken);
                    // RefreshAsync logs its own errors, so one failing device does not end the
                    // consumer.
                    await RefreshAsync(device);
                    await Task.Delay(MinimumUpdateInterval, cancelToken);
                    // Removed only after the pause, so Poll cannot re-queue a device for
                    // RefreshCycleTimeout seconds after its refresh.
                    inBuffer.Remove(device);
                }
            }
            catch (OperationCanceledException)
            {
                Log.Debug(this, "Consumer Task canceled");
            }
            catch (Exception ex)
            {
                // Any other exception ends this consumer, and it stays gone until the next
                // ClearAllAndRestartTasks.
                Log.Fatal(this, "Consumer tasks crashed", ex);
            }
            finally
            {
                Log.Debug(this, $"Finished Consumer Task {taskId}");
            }
        }

        /// <summary>
        /// A device with RefreshHighPriority goes to the high-priority buffer whatever its Status;
        /// otherwise Online goes to the online buffer and every other status to the offline buffer.
        /// </summary>
        protected void Poll()
        {
            var toRefresh = rmDeviceLister.GetRmDevices()
                .Where(rm => !inBuffer.Contains(rm))
                .ToList();

            if (toRefresh.Count > 0)
            {
                Log.Debug(this, $"{toRefresh.Count} devices need refreshed.");
                foreach (var rm in toRefresh)
                {
                    // Marked as queued before posting, so the device counts as queued as soon as a
                    // consumer can receive it.
                    inBuffer.Add(rm);
                    if (rm.RefreshHighPriority)
                    {
                        Log.Debug(this, "Refresh " + rm.HostName + " with High Priority!");
                        highPrioBuffer.Post(rm);
                    }
                    else if (rm.Status == ConnectionStatus.Online)
                    {
                        onlineBuffer.Post(rm);
                    }
                    else
                    {
                        offlineBuffer.Post(rm);
                    }
                }
            }
        }

        private void SubscribeToMessages()
        {
            // Immediate requests call RefreshAsync directly and neither check nor change inBuffer.
            messenger.Register<RequestImmediateRefreshMessage>(this, HandleRequestImmediateRefreshMessage);
            messenger.Register<NewProjectCreatedMessage>(this, msg =>
            {
                ClearAllAndRestartTasks();
            });
            messenger.Register<ProjectLoadedMessage>(this, msg =>
            {
                ClearAllAndRestartTasks();
            });
        }

        /// <summary>
        /// Updates the device flags and data through the dispatcher. Errors are logged and
        /// swallowed, and the finally block always clears RefreshInProgress and the inProgress
        /// entry.
        /// </summary>
        private async Task RefreshAsync(XmlRMDevice rm)
        {
            // An immediate request made while a consumer is refreshing the same device is dropped
            // here.
            if (!inProgress.Add(rm))
            {
                return;
            }

            try
            {
                await dispatcher.InvokeAsync(() => rm.RefreshInProgress = true);
                var data = await rmDeviceServiceLocator.GetInstance(rm).GetOnlineDataAsync();
                await dispatcher.InvokeAsync(() =>
                {
                    // With no OnlineData the previous online data stays, but Status is still
                    // updated.
                    if (data.OnlineData != null)
                    {
                        rm.OnlineData.CurrentServiceVersion = data.CurrentServiceVersion;
                        rm.OnlineData.DeviceOnlineData = data.OnlineData;
                    }

                    rm.Status = data.Status;
                });
            }
            catch (Exception ex)
            {
                Log.Error(this, "Exception in RefreshAsync", ex);
            }
            finally
            {
                Log.Debug(this, $"Done refreshing {rm.HostName}:{rm.Port}");
                await dispatcher.InvokeAsync(() => rm.RefreshInProgress = false);
                // Released last, so a new refresh can start only after RefreshInProgress has been
                // reset.
                inProgress.Remove(rm);
            }
        }

        private void HandleRequestImmediateRefreshMessage(RequestImmediateRefreshMessage message)
        {
            // The messenger handler does not wait for the refresh to finish.
            RefreshAsync(message.RmDevice).FireAndForget();
        }

        /// <summary>
        /// The first call, from the constructor, finds no cancelSource and only starts consumers.
        /// Later calls cancel, clear inBuffer and drain all three buffers so the next Poll
        /// re-queues every listed device.
        /// </summary>
        private void ClearAllAndRestartTasks()
        {
            if (cancelSource != null)
            {
                cancelSource.Cancel();
                inBuffer.Clear();

                onlineBuffer.TryReceiveAll(out _);
                offlineBuffer.TryReceiveAll(out _);
                highPrioBuffer.TryReceiveAll(out _);
            }
            cancelSource = new CancellationTokenSource();

            try
            {
                // Two high-priority, four online and ten offline consumers. BufferBlock hands each
                // item to one receiver, so consumers of one buffer refresh different devices in
                // parallel.
                Task.Run(() => Consumer(highPrioBuffer, cancelSource.Token), cancelSource.Token);
                Task.Run(() => Consumer(highPrioBuffer, cancelSource.Token), cancelSource.Token);

                Task.Run(() => Consumer(onlineBuffer, cancelSource.Token), cancelSource.Token);
                Task.Run(() => Consumer(onlineBuffer, cancelSource.Token), cancelSource.Token);
                Task.Run(() => Consumer(onlineBuffer, cancelSource.Token), cancelSource.Token);
                Task.Run(() => Consumer(onlineBuffer, cancelSource.Token), cancelSource.Token);

                Task.Run(() => Consumer(offlineBuffer, cancelSource.Token), cancelSource.Token);
                Task.Run(() => Consumer(offlineBuffer, cancelSource.Token), cancelSource.Token);
                Task.Run(() => Consumer(offlineBuffer, cancelSource.Token), cancelSource.Token);
                Task.Run(() => Consumer(offlineBuffer, cancelSource.Token), cancelSource.Token);
                Task.Run(() => Consumer(offlineBuffer, cancelSource.Token), cancelSource.Token);
                Task.Run(() => Consumer(offlineBuffer, cancelSource.Token), cancelSource.Token);
                Task.Run(() => Consumer(offlineBuffer, cancelSource.Token), cancelSource.Token);
                Task.Run(() => Consumer(offlineBuffer, cancelSource.Token), cancelSource.Token);
                Task.Run(() => Consumer(offlineBuffer, cancelSource.Token), cancelSource.Token);
                Task.Run(() => Consumer(offlineBuffer, cancelSource.Token), cancelSource.Token);
            }
            catch (OperationCanceledException)
            {
                Log.Debug(this, "Consumer tasks canceled");
            }
        }

        /// <summary>
        /// Poll is protected, so devices are queued only when a subclass calls it.
        /// </summary>
        public abstract void Start();
    }
}
