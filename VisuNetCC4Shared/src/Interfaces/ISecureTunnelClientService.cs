/*
 * Creates secure tunnel clients from settings, optionally ignoring certificate errors, and exposes
 * the list of client connections. InheritedExport makes every implementation a MEF export of this
 * interface.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using VisuNetCC4.Shared.Models;

namespace VisuNetCC4.Shared.Interfaces
{
    [InheritedExport]
    public interface ISecureTunnelClientService
    {
        SecureTunnelClient CreateSecureTunnelClient(SecureTunnelClientSettings secureTunnelClientSettings, bool ignoreCertificateError = false);
        List<SecureTunnelClient> SecureTunnelClientConnections { get; }
    }
}
