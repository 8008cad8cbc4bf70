/*
 * Lists result codes for secure tunnel operations. None is the first value and therefore the
 * default (zero), and the other values name separate certificate, socket, listener and stop
 * failures.
 */
using System.Net.Security;
using VisuNetCC4.Shared.Extentions;
using VisuNetCC4.Shared.Interfaces;
using VisuNetCC4.Shared.Properties;
using VisuNetCC4.Shared.Services;
using VisuNetServiceContracts;

namespace VisuNetCC4.Shared.Models
{
    public enum SecureTunnelError
    {
        None,
        CertificateUseDefault,
        CertificateNotAvailable,
        CertificateNameMismatch,
        CertificateChainErrors,
        SocketNotAvailable,
        ListenerNotConnected,
        CouldNotStop,
    }
}
