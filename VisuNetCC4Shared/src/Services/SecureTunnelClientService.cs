using System.Collections.Generic;
using VisuNetCC4.Shared.Interfaces;
using VisuNetCC4.Shared.Models;

namespace VisuNetCC4.Shared.Services
{
    /// <summary>
    /// Makes the tunnel clients and keeps those that run.
    /// </summary>
    public class SecureTunnelClientService : ISecureTunnelClientService
    {
        private readonly List<SecureTunnelClient> clients = new List<SecureTunnelClient>();

        /// <summary>
        /// A copy of the clients made here, less those found stopped when the last one was made.
        /// </summary>
        public List<SecureTunnelClient> SecureTunnelClientConnections
        {
            get
            {
                lock (this.clients)
                {
                    return new List<SecureTunnelClient>(this.clients);
                }
            }
        }

        /// <summary>
        /// A client that is not started yet, or null when the settings name no remote server.
        /// </summary>
        public SecureTunnelClient CreateSecureTunnelClient(SecureTunnelClientSettings secureTunnelClientSettings, bool ignoreCertificateError = false)
        {
            if (string.IsNullOrWhiteSpace(secureTunnelClientSettings?.SecureTunnelRemoteServer))
            {
                return null;
            }

            var client = new SecureTunnelClient(secureTunnelClientSettings, ignoreCertificateError);
            lock (this.clients)
            {
                this.clients.RemoveAll(x => !x.IsRunning);
                this.clients.Add(client);
            }

            return client;
        }
    }
}
