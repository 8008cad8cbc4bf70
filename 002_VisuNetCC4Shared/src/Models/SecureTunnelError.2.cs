namespace VisuNetCC4.Shared.Models
{
    public enum SecureTunnelError
    {
        /// <summary>
        /// None must stay first, because it is the default value of the enum.
        /// </summary>
        None,
        CertificateUseDefault,
        CertificateNotAvailable,
        CertificateNameMismatch,
        CertificateChainErrors,
        SocketNotAvailable,
        ListenerNotConnected,
        CouldNotStop
    }

}
