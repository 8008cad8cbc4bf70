/*
 * Lazily created singleton that wraps the VisuNetCCClient announcement service and UDP-based
 * WS-Discovery. Its two events have no backing fields; add and remove forward straight to
 * VisuNetCCClient.AnnouncementService, so subscriptions live there. FindServicesAsync turns the
 * event-based DiscoveryClient search into an awaitable task through a TaskCompletionSource,
 * reporting each endpoint as found and returning all addresses at the end. StartAnnouncement and
 * StopAnnouncement run under one lock so they never overlap.
 */
using System;
using System.Linq;
using VisuNetCC4.Infrastructure;
using System.ServiceModel.Discovery;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using VisuNetCC4.ServiceClient;

namespace VisuNetCC4.CommunicationServices.Services
{
    public class LanroLinService
    {
        private readonly object syncRoot = new object();
        
        private LanroLinService()
        {
        }

        /// <summary>
        /// Lazy's default thread-safe mode builds the instance once, on first access to Instance.
        /// </summary>
        private static readonly Lazy<LanroLinService> lazy =
            new Lazy<LanroLinService>(() => new LanroLinService());

        public static LanroLinService Instance { get { return lazy.Value; } }

        // Events
        public event EventHandler<AnnouncementEventArgs> OnlineAnnouncementReceived
        {
            add
            {
                VisuNetCCClient.AnnouncementService.OnlineAnnouncementReceived += value;
            }
            remove
            {
                VisuNetCCClient.AnnouncementService.OnlineAnnouncementReceived -= value;
            }
        }
        public event EventHandler<AnnouncementEventArgs> OfflineAnnouncementReceived
        {
            add
            {
                VisuNetCCClient.AnnouncementService.OfflineAnnouncementReceived += value;
            }
            remove
            {
                VisuNetCCClient.AnnouncementService.OfflineAnnouncementReceived -= value;
            }
        }

        //methods
        public async Task<EndpointAddress[]> FindServicesAsync(Type serviceType, TimeSpan timeout, Action<EndpointAddress> foundDevices, CancellationToken cancelToken)
        {
            // Task.Run unwraps the returned task, so callers await the end of discovery, not just
            // its start.
            return await Task.Run(async () => {
                // Completed from the FindCompleted handler, or failed at once if FindAsync throws.
                var result = new TaskCompletionSource<EndpointAddress[]>();

                using (var discoveryClient = new DiscoveryClient(new UdpDiscoveryEndpoint()))
                {
                    // The same state object goes to FindAsync and CancelAsync, so the cancel
                    // targets this search.
                    var state = new object();
                    // Cancelling the token asks the client to stop; errors from that are logged
                    // and not rethrown.
                    using var registration = cancelToken.Register(() => 
                    {
                        try
                        {
                            discoveryClient.CancelAsync(state);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(this, "Exception in Cancel FindServicesAsync", ex);
                        }
                    });

                    discoveryClient.FindProgressChanged += (s, e) =>
                    {
                        // Reports each endpoint while the search is still running, before the
                        // final array is produced.
                        foundDevices(e.EndpointDiscoveryMetadata.Address);
                    };

                    // Completion always settles result: canceled, the found addresses, or
                    // otherwise an empty array, including when this handler throws and logs.
                    discoveryClient.FindCompleted += (s, e) =>
                    {
                        try
                        {
                            // A canceled result makes the awaiting caller get a
                            // TaskCanceledException.
                            if (e.Cancelled)
                            {
                                result.SetCanceled();
                                return;
                            }

                            if (e.Result.Endpoints.Count > 0)
                            {
                                var addresses = e.Result.Endpoints.Select(x => x.Address).ToArray();
                                result.TrySetResult(addresses);
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error(this, "Exception in FindCompleted", ex);
                        }
                        //no results found
                        result.SetResult(new EndpointAddress[0]);
                    };

                    try
                    {
                        // Duration caps the search, for example 5 seconds for a 5-second timeout.
                        var criteria = new FindCriteria(serviceType) { Duration = timeout };
                        // Starts the search without blocking; a synchronous failure is passed to
                        // the awaiting caller below.
                        discoveryClient.FindAsync(criteria, state);
                    }
                    catch (Exception ex)
                    {
                        result.SetException(ex);
                    }

                    // The client and the token registration are released only once the search
                    // has ended.
                    return await result.Task;
                }
            }, cancelToken);
        }

        /// <summary>
        /// Shares syncRoot with StopAnnouncement, so a start and a stop cannot interleave.
        /// </summary>
        public void StartAnnouncement()
        {
            lock (syncRoot)
            {
                VisuNetCCClient.StartAnnouncementService();
            }
        }

        public void StopAnnouncement()
        {
            lock (syncRoot)
            {
                VisuNetCCClient.StopAnnouncementService();
            }
        }
    }
}
