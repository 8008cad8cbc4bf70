using VisuNetCC4.Shared.Models;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace VisuNetCC4.Shared.Interfaces
{
    [InheritedExport]
    public interface ISecureTunnelClientService
    {
        /// <summary>
        /// ignoreCertificateError defaults to false, so certificate checks apply unless the caller
        /// opts out.
        /// </summary>
        SecureTunnelClient CreateSecureTunnelClient(SecureTunnelClientSettings secureTunnelClientSettings, bool ignoreCertificateError = false);

        /// <summary>
        /// Exported via InheritedExport, so each implementation becomes a MEF part for this
        /// contract.
        /// </summary>
        List<SecureTunnelClient> SecureTunnelClientConnections { get; }
        
    }
}
