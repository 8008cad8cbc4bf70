using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using VisuNetCC4.Shared.Extentions;

namespace VisuNetCC4.Shared.Models
{
    /// <summary>
    /// Listens on 127.0.0.1 at the settings' local port and carries each connection made there over
    /// TLS to the remote server's tunnel port, so a program that speaks plain TCP (the VNC viewer)
    /// reaches the device encrypted. Problems are reported through OnError, mostly from pool
    /// threads.
    /// </summary>
    public class SecureTunnelClient
    {
        private readonly object sync = new object();
        private readonly List<TcpClient> connections = new List<TcpClient>();
        private readonly bool ignoreCertificateError;
        private TcpListener listener;

        /// <param name="ignoreCertificateError">Carries the connection on when the device's
        /// certificate has errors; they are reported through OnError all the same.</param>
        public SecureTunnelClient(SecureTunnelClientSettings settings, bool ignoreCertificateError = false)
        {
            this.Settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this.ignoreCertificateError = ignoreCertificateError;
        }

        public event EventHandler<SecureTunnelEventArgs> OnError;

        public SecureTunnelClientSettings Settings { get; }

        /// <summary>
        /// True from a successful Start until Stop.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                lock (this.sync)
                {
                    return this.listener != null;
                }
            }
        }

        /// <summary>
        /// Starts listening and writes the local port into the settings. A port that cannot be
        /// listened on is reported as SocketNotAvailable.
        /// </summary>
        public void Start()
        {
            var newListener = new TcpListener(IPAddress.Loopback, this.Settings.SecureTunnelLocalPort);
            lock (this.sync)
            {
                if (this.listener != null)
                {
                    return;
                }

                try
                {
                    newListener.Start();
                    this.listener = newListener;
                    this.Settings.SecureTunnelLocalPort = ((IPEndPoint)newListener.LocalEndpoint).Port;
                }
                catch (SocketException)
                {
                    newListener = null;
                }
            }

            if (newListener == null)
            {
                this.RaiseError(SecureTunnelError.SocketNotAvailable);
                return;
            }

            Task.Run(() => this.AcceptAsync(newListener));
        }

        /// <summary>
        /// Stops listening and closes the connections being carried.
        /// </summary>
        public void Stop()
        {
            TcpListener oldListener;
            TcpClient[] open;
            lock (this.sync)
            {
                oldListener = this.listener;
                this.listener = null;
                open = this.connections.ToArray();
                this.connections.Clear();
            }

            try
            {
                oldListener?.Stop();
                foreach (var connection in open)
                {
                    connection.Close();
                }
            }
            catch (SocketException)
            {
                this.RaiseError(SecureTunnelError.CouldNotStop);
            }
        }

        private async Task AcceptAsync(TcpListener acceptingListener)
        {
            while (true)
            {
                TcpClient local;
                try
                {
                    local = await acceptingListener.AcceptTcpClientAsync().ConfigureAwait(false);
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    // After Stop this is the end of the loop; otherwise the socket has failed.
                    if (this.IsListening(acceptingListener))
                    {
                        this.Stop();
                        this.RaiseError(SecureTunnelError.SocketNotAvailable);
                    }

                    return;
                }

                _ = this.CarryAsync(local, acceptingListener);
            }
        }

        private async Task CarryAsync(TcpClient local, TcpListener acceptingListener)
        {
            var remote = new TcpClient();
            lock (this.sync)
            {
                if (this.listener != acceptingListener)
                {
                    // Stopped in the meantime.
                    local.Close();
                    remote.Close();
                    return;
                }

                this.connections.Add(local);
                this.connections.Add(remote);
            }

            try
            {
                try
                {
                    await remote.ConnectAsync(this.Settings.SecureTunnelRemoteServer, this.Settings.SecureTunnelRemotePort).ConfigureAwait(false);
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    this.RaiseErrorWhileListening(acceptingListener, SecureTunnelError.ListenerNotConnected);
                    return;
                }

                // Finds a device that has gone away without closing the connection, where the
                // socket supports keep-alive values.
                remote.Client.SetKeepAlive(30000, 1000);
                using (var secureStream = new SslStream(remote.GetStream(), false, this.ValidateCertificate))
                {
                    try
                    {
                        await secureStream.AuthenticateAsClientAsync(this.Settings.SecureTunnelRemoteServer).ConfigureAwait(false);
                    }
                    catch (AuthenticationException)
                    {
                        // The certificate check has reported why.
                        return;
                    }
                    catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
                    {
                        this.RaiseErrorWhileListening(acceptingListener, SecureTunnelError.ListenerNotConnected);
                        return;
                    }

                    // When either side ends, both connections are closed below.
                    var localStream = local.GetStream();
                    await Task.WhenAny(localStream.CopyToAsync(secureStream), secureStream.CopyToAsync(localStream)).ConfigureAwait(false);
                }
            }
            finally
            {
                lock (this.sync)
                {
                    this.connections.Remove(local);
                    this.connections.Remove(remote);
                }

                local.Close();
                remote.Close();
            }
        }

        /// <summary>
        /// A certificate without errors is accepted. One with errors is reported: as
        /// CertificateUseDefault when it is self-signed and the settings accept the device's default
        /// certificate (then it is accepted), otherwise as name mismatch and chain errors, and
        /// accepted only when certificate errors are ignored. No certificate is never accepted.
        /// </summary>
        private bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }

            if (certificate == null || (sslPolicyErrors & SslPolicyErrors.RemoteCertificateNotAvailable) != 0)
            {
                this.RaiseError(SecureTunnelError.CertificateNotAvailable);
                return false;
            }

            if (this.Settings.SecureTunnelCertificateAllowDefault && certificate.Subject == certificate.Issuer)
            {
                this.RaiseError(SecureTunnelError.CertificateUseDefault);
                return true;
            }

            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) != 0)
            {
                this.RaiseError(SecureTunnelError.CertificateNameMismatch);
            }

            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) != 0)
            {
                this.RaiseError(SecureTunnelError.CertificateChainErrors);
            }

            return this.ignoreCertificateError;
        }

        private bool IsListening(TcpListener candidate)
        {
            lock (this.sync)
            {
                return this.listener == candidate;
            }
        }

        /// <summary>
        /// Errors of connections that Stop has closed are not reported.
        /// </summary>
        private void RaiseErrorWhileListening(TcpListener acceptingListener, SecureTunnelError error)
        {
            if (this.IsListening(acceptingListener))
            {
                this.RaiseError(error);
            }
        }

        private void RaiseError(SecureTunnelError error)
        {
            this.OnError?.Invoke(this, new SecureTunnelEventArgs(error));
        }
    }
}
