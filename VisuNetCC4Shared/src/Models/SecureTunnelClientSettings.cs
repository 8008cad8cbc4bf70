namespace VisuNetCC4.Shared.Models
{
    /// <summary>
    /// Where a SecureTunnelClient listens and where it carries the connections to.
    /// </summary>
    public class SecureTunnelClientSettings
    {
        /// <summary>
        /// Host name or address of the device whose tunnel port the connections go to.
        /// </summary>
        public string SecureTunnelRemoteServer { get; set; } = string.Empty;

        public int SecureTunnelRemotePort { get; set; }

        /// <summary>
        /// The port on 127.0.0.1 the client listens on. 0 takes a free port; Start writes the port
        /// it listens on back here.
        /// </summary>
        public int SecureTunnelLocalPort { get; set; }

        /// <summary>
        /// Accepts the device's default certificate (the self-signed one it makes for itself),
        /// reporting it as CertificateUseDefault instead of as name and chain errors.
        /// </summary>
        public bool SecureTunnelCertificateAllowDefault { get; set; } = true;
    }
}
