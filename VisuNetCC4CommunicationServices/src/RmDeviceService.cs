/*
 * Talks to one remote device through its service client and turns each call's outcome into a
 * ConnectionStatus. UsingServiceClient holds a cached channel in _client, rebuilds it when it is
 * missing or its host no longer matches, and drops it after any failure. It maps the exception
 * text to Offline, IncorrectPassword or ConnectionRefused. Maintenance calls each get their own
 * channel, and their fault exceptions are rethrown, with invalid passwords as
 * InvalidPasswordException. A background thread can poll the maintenance keep-alive every second.
 * After Close, every service-client call returns Offline without touching the network.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Exceptions;
using VisuNetCC4.Infrastructure.Extensions;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Infrastructure.Services;
using VisuNetCC4.Models;
using VisuNetCC4.Models.Messages;
using VisuNetLanroLin4ServiceClient.Interfaces;
using VisuNetServiceContracts;
using VisuNetServiceContracts.DataTypes;
using HashAlgorithm = System.Security.Cryptography.HashAlgorithm;
using File = System.IO.File;
using FileMode = System.IO.FileMode;
using VisuNetCC4.ServiceClient;
using System.Diagnostics;

namespace VisuNetCC4.CommunicationServices
{
    public class RmDeviceService : IDisposable
    {
        private readonly XmlRMDevice _rmDevice;
        private ILanroLin4ServiceClient _client;
        IFactoryResetStateService factoryResetStateService;

        /// <summary>
        /// Read from the settings on every access, so a changed ConnectionTimeout (in seconds)
        /// applies to the next call.
        /// </summary>
        public TimeSpan Timeout => TimeSpan.FromSeconds(VisuNetCCSettingsService.Instance.ConnectionTimeout);

        /// <summary>
        /// The messenger handler reacts to every StatusChangedMessage it receives. On Offline it
        /// flushes the DNS cache for this host once, and _dnsFlushed blocks repeats until a
        /// non-Offline status resets it.
        /// </summary>
        public RmDeviceService(XmlRMDevice rmDevice, IMessenger messenger)
        {
            _rmDevice = rmDevice;

            // FlushDNS after status change
            messenger.Register<StatusChangedMessage>(this, (msg) =>
            {
                if (msg.Status == ConnectionStatus.Offline)
                {
                    if (!_dnsFlushed)
                    {
                        WinApi.FlushCache(_rmDevice.HostName);
                        _dnsFlushed = true;
                    }
                }
                else
                {
                    _dnsFlushed = false;
                }
            });

            // set factory reset service
            factoryResetStateService = IoC.Instance.Get<IFactoryResetStateService>();
        }

        public Task<MetadataSet> GetMetadataAsync()
        {
            return VisuNetCCClient.GetMetadataFromHostAsync(_rmDevice.HostName, _rmDevice.Port);
        }

        /// <summary>
        /// Setting _closed first makes later UsingServiceClient calls return Offline before the
        /// cached channel would be rebuilt.
        /// </summary>
        public void Close()
        {
            _closed = true;
            ClearCachedChannel();
        }

        /// <summary>
        /// Fetches fresh metadata first because maintenance channels are built from it rather than
        /// from the cached _client.
        /// </summary>
        public async Task LeaveMaintenanceModeAsync()
        {
            var metadata = await GetMetadataAsync();

            await UsingMaintenanceServiceClient(metadata, this._rmDevice,
            async (channel, context, device) =>
            {
                await channel.LeaveMaintenanceModeAsync();
            });
        }

        protected static bool IsInvalidPasswordFault(IEnumerable<string> messages)
        {
            // Matches if any message in the exception chain starts with "Invalid password.",
            // ignoring case.
            return messages.Any(message =>
                message.StartsWith("Invalid password.", StringComparison.InvariantCultureIgnoreCase));
        }

        protected static bool IsProbablyDueToClockSkew(IEnumerable<string> messages)
        {
            // The "clock skew" check is case-sensitive, while the generic security-verification
            // message must match exactly, ignoring case.
            return messages.Any(message => message.Contains("clock skew")) ||
                messages.Any(message =>
                    string.Equals(message, "An error occurred when verifying security for the message.",
                        StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Uses two separate round trips. If either fails, its value stays null and the returned
        /// object is still built, with LastServiceVersion and UpdatedServiceVersion set to the same
        /// string.
        /// </summary>
        public async Task<XmlRMDeviceOfflineData> GetXMLRMDeviceOfflineDataAsync()
        {
            LanroLinInformation lanroLinInformation = null;
            await UsingServiceClient(async client => { lanroLinInformation = await client.GetLanroLinInformationAsync(); });
            var serviceVersion = await GetServiceVersionAsync();
            return new XmlRMDeviceOfflineData
            {
                LastSynchronizationTime = DateTime.Now,
                LastServiceVersion = serviceVersion,
                ShellInformationData = lanroLinInformation,
                UpdatedServiceVersion = serviceVersion
            };
        }

        public async Task<string> GetServiceVersionAsync()
        {
            string serviceVersion = null;
            await UsingServiceClient(async client => { serviceVersion = await client.GetServiceVersionAsync(); });
            return serviceVersion;
        }

        public async Task<(ConnectionStatus Status, DeviceOnlineData OnlineData, string CurrentServiceVersion)> GetOnlineDataAsync()
        {
            DeviceOnlineData onlineData = null;
            string currentServiceVersion = string.Empty;
            // Both reads share one call, so if the first throws the second is skipped and
            // currentServiceVersion stays empty.
            var result = await UsingServiceClient(async client =>
            {
                onlineData = await client.GetDeviceOnlineDataAsync();
                currentServiceVersion = await client.GetServiceVersionAsync();
            });

            // change status if in FactoryResetState
            if (result == ConnectionStatus.Offline && factoryResetStateService.IsInsideFactoryResetState(_rmDevice.HostName))
            {
                // Only an Offline result is relabelled. IncorrectPassword or ConnectionRefused
                // pass through even while the host is in factory-reset state.
                result = ConnectionStatus.FactoryReset;
            }

            // return
            return (result, onlineData, currentServiceVersion);
        }

        public async Task ShowNotificationAsync(string title, string text)
        {
            Log.Debug(this, "Showing notification: " + title + " \"" + text + "\"");
            await UsingServiceClient(async client => { await client.ShowNotificationAsync(title, text); });
        }

        public async Task OpenProfileAsync(string uuid)
        {
            Log.Debug(this, "OpenProfile: " + uuid);
            await UsingServiceClient(async client => { await client.OpenProfile(uuid); });
        }

        public async Task CloseProfileAsync(string uuid)
        {
            Log.Debug(this, "CloseProfile: " + uuid);
            await UsingServiceClient(async client => { await client.CloseProfile(uuid); });
        }

        public async Task SetLocalInputStateAsync(bool? mouse, bool? keyboard, bool? touch)
        {
            await UsingServiceClient(async client => { await client.SetLocalInputStateAsync(mouse, keyboard, touch); });
        }

        public async Task<string> GetHistoryAsync()
        {
            string history = string.Empty;
            await UsingServiceClient(async client => { history = await client.GetImageHistoryAsync(); });
            return history;
        }

        public async Task<List<string>> GetCertificateStoreNamesAsync(StoreLocation storeLocation)
        {
            List<string> stores = null;
            // stores is set only when the call succeeds, so any other status returns null after
            // the warning.
            var result = await UsingServiceClient(
                async client => { stores = await client.GetCertificateStoreNamesAsync(storeLocation); });

            if (result != ConnectionStatus.Online)
            {
                Log.Warn(this, "Could not get the Certificate Store from the device. Status: " + result.ToString());
            }
            return stores;
        }

        public void OpenTaskSwitcher()
        {
            // The status and any result are discarded; the caller does not wait for the call.
            UsingServiceClient(client => client.OpenTaskSwitcherAsync()).FireAndForget();
        }

        public async Task<string> StartCleanupAsync()
        {
            string error = string.Empty;
            await UsingServiceClient(async client => { error = await client.StartCleanup(); });
            return error;
        }

        public async Task<string> StopCleanupAsync()
        {
            string error = string.Empty;
            await UsingServiceClient(async client => { error = await client.StopCleanup(); });
            return error;
        }

        public async Task<CleanupStatusReport> GetCleanupStatusAsync()
        {
            // Starts from an empty report, which is what the caller gets when the device cannot be
            // reached.
            var statusReport = new CleanupStatusReport();
            await UsingServiceClient(async client => { statusReport = await client.GetCleanupStatus(); });
            return statusReport;
        }

        private bool _enablePollingThread = false;
        private Thread _pollingThread;
        private bool _dnsFlushed = false;

        /// <summary>
        /// Blocks the caller, checking every 200 ms, until the first keep-alive attempt has
        /// finished. Success or failure both count, because the flag is set in finally.
        /// </summary>
        public void StartPolling()
        {
            bool firstKeepAliveReceived = false;

            _pollingThread = new Thread(async () =>
            {
                // Each pass builds a new maintenance channel and sends one keep-alive, then waits
                // one second. A terminated channel or any other exception ends the loop, while an
                // invalid password is logged and polling continues.
                while (_enablePollingThread)
                {
                    try
                    {
                        var metadata = await GetMetadataAsync();

                        await UsingMaintenanceServiceClient(metadata, this._rmDevice,
                            async (channel, context, device) =>
                            {
                                await channel.MaintenanceModeKeepAliveAsync();
                            });

                        Log.Info(this, $"Successfully polled at {DateTime.Now}");
                    }
                    catch (ChannelTerminatedException ex)
                    {
                        Log.Warn(this, "ChannelTerminatedException in MaintenanceModeKeepAliveAsync()", ex);
                        _enablePollingThread = false;
                    }
                    catch (InvalidPasswordException ex)
                    {
                        Log.Warn(this, "InvalidPasswordException in MaintenanceModeKeepAliveAsync()", ex);
                    }
                    catch (Exception ex)
                    {
                        Log.Warn(this, "Exception in MaintenanceModeKeepAliveAsync()", ex);
                        _enablePollingThread = false;
                    }
                    finally
                    {
                        firstKeepAliveReceived = true;
                    }

                    await Task.Delay(1000);
                }
            });

            // Must be set before Start, otherwise the loop condition would be false on entry and
            // the thread would end at once.
            _enablePollingThread = true;

            _pollingThread.Name = "RMDeviceService_PollingThread";
            _pollingThread.Start();

            while (!firstKeepAliveReceived)
            {
                Thread.Sleep(200);
            }
        }

        public void StopPolling()
        {
            // Clearing the flag stops the loop at its next check. Any exception from Abort is
            // logged and swallowed, including the NullReferenceException when StartPolling never
            // ran.
            _enablePollingThread = false;

            try
            {
                _pollingThread.Abort();
            }
            catch (Exception ex)
            {
                Log.Debug(this, "Could not stop polling thread", ex);
            }
        }

        private bool _closed = false;

        /// <summary>
        /// Every call ends in one of Online, Offline, IncorrectPassword or ConnectionRefused and
        /// never throws. The action runs inside VisuNetCCClient.UsingServiceClient with the current
        /// Timeout and the device password hash.
        /// </summary>
        private async Task<ConnectionStatus> UsingServiceClient(Func<ILanroLin4ServiceClient, Task> action)
        {
            if (_closed)
            {
                return ConnectionStatus.Offline;
            }

            Stopwatch sw = new Stopwatch();
            sw.Start();

            try
            {
                // The host comparison ignores case, so a cached channel survives a case-only
                // change of HostName but is replaced when the device's host name changes.
                if (_client == null || !string.Equals(_client.RemoteAddress.Uri.Host, _rmDevice.HostName, StringComparison.OrdinalIgnoreCase))
                {
                    _client = await VisuNetCCClient.CreateServiceClient(_rmDevice.HostName, _rmDevice.Port, _rmDevice.PasswordHash);
                }

                await VisuNetCCClient.UsingServiceClient(_client, Timeout, _rmDevice.PasswordHash, async (client) =>
                {
                    await action.Invoke(client);
                });

                return ConnectionStatus.Online;
            }
            catch (MetadataNotFoundException)
            {
                Log.Warn(this, _rmDevice.HostName + " is offline.");
                ClearCachedChannel();
                return ConnectionStatus.Offline;
            }
            catch (Exception ex)
            {
                // Every non-metadata failure drops the cached channel so the next call builds a
                // new one. The inner-exception messages are then checked, password before clock
                // skew, with Offline as the fallback.
                var messages = ex.IterateInnerMessages();
                ClearCachedChannel();
                if (IsInvalidPasswordFault(messages))
                {
                    Log.Warn(this, "Incorrect password of device " + _rmDevice.HostName);
                    return ConnectionStatus.IncorrectPassword;
                }

                if (IsProbablyDueToClockSkew(messages))
                {
                    Log.Warn(this,
                        "Time difference between " + _rmDevice.HostName +
                        " and this pc is bigger than 12 h. Check Date, Time and Timezone of the RM.");
                    return ConnectionStatus.ConnectionRefused;
                }

                Log.Warn(this, "Could not execute request", ex);
                return ConnectionStatus.Offline;
            }
            finally
            {
                sw.Stop();
                Log.Debug(this, $"UsingServiceClient took {sw.ElapsedMilliseconds} ms");
            }
        }

        /// <summary>
        /// Copies _client to a local so the null check and the close act on the same instance.
        /// _client is nulled in finally whatever happens.
        /// </summary>
        private void ClearCachedChannel()
        {
            var client = this._client;
            if (client == null)
            {
                return;
            }

            try
            {
                Log.Debug(this, $"Commuication State: {client.State}");

                // A faulted WCF channel throws on Close, so it is aborted instead. An already
                // closed channel is left alone, and a Close that throws falls back to Abort.
                if (client.State == CommunicationState.Faulted)
                {
                    client.Abort();
                }
                else if (client.State != CommunicationState.Closed)
                {
                    client.Close();
                }
            }
            catch (Exception)
            {
                client.Abort();
            }
            finally
            {
                this._client = null;
            }
        }

        #region Maintenance Service

        /// <summary>
        /// Each call gets its own channel with a new callback instance through
        /// VisuNetCCClient.UsingMaintenanceServiceClient, which picks the endpoint from the metadata.
        /// </summary>
        public async Task UsingMaintenanceServiceClient(MetadataSet metadata, XmlRMDevice rmDevice, Func<ILanroLin4MaintenanceServiceClient, InstanceContext, XmlRMDevice, Task> action)
        {
            await VisuNetCCClient.UsingMaintenanceServiceClient(
               metadata,
               rmDevice.PasswordHash,
               rmDevice,
               async (client, context, device) =>
               {
                   try
                   {
                       // Only FaultException is translated here; any other exception propagates to
                       // the caller unchanged, unlike UsingServiceClient, which maps errors to a
                       // status.
                       await action(client, context, device);
                   }
                   catch (System.ServiceModel.FaultException ex)
                   {
                       await HandleFaultExceptionAsync(ex);
                   }
               }
            );
        }

        /// <summary>
        /// Always throws, so the awaiting caller never resumes normally. StartPolling relies on the
        /// InvalidPasswordException branch to keep polling.
        /// </summary>
        private async Task HandleFaultExceptionAsync(Exception ex)
        {
            Log.Warn(this, "FaultException in UsingServiceClient: " + ex.ToString());
            var faultException = (System.ServiceModel.FaultException)ex;
            if (faultException.Message.StartsWith("Invalid password.", StringComparison.InvariantCultureIgnoreCase))
            {
                throw new InvalidPasswordException();
            }

            throw faultException;
        }

        #endregion

        #region IDisposable

        private bool _disposed;

        /// <summary>
        /// _disposed makes repeat calls do nothing. Both the Dispose and finalizer paths only drop
        /// the cached channel.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                ClearCachedChannel();
                _disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~RmDeviceService()
        {
            this.Dispose(false);
        }
        #endregion
    }
}
