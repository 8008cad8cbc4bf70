// Stand-in for the device's WCF service: the device end of the secure tunnel, a TLS listener that
// forwards to the device's local VNC port.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace DeviceService
{
    /// <summary>
    /// Listens at the tunnel's remote port (read once at start) with the service certificate. While
    /// the tunnel service is enabled in the settings, each connection is decrypted and carried to
    /// 127.0.0.1 at the tunnel's local port, where the device's VNC server listens.
    /// </summary>
    internal static class Tunnel
    {
        public static void Start(string host, X509Certificate2 certificate)
        {
            int remotePort;
            lock (Device.Sync)
            {
                remotePort = Device.Settings.SecureTunnelServerInformation.RemotePort;
            }

            var listener = new TcpListener(IPAddress.TryParse(host, out var address) ? address : IPAddress.Any, remotePort);
            listener.Start();
            Console.WriteLine($"Secure tunnel at {host}:{remotePort}.");
            Task.Run(async () =>
            {
                while (true)
                {
                    var client = await listener.AcceptTcpClientAsync();
                    _ = CarryAsync(client, certificate);
                }
            });
        }

        private static async Task CarryAsync(TcpClient client, X509Certificate2 certificate)
        {
            bool enabled;
            int localPort;
            lock (Device.Sync)
            {
                enabled = Device.Settings.SecureTunnelServerInformation?.SecureTunnelServiceEnabled ?? false;
                localPort = Device.Settings.SecureTunnelServerInformation?.LocalPort ?? 0;
            }

            using (client)
            using (var vnc = new TcpClient())
            using (var secure = new SslStream(client.GetStream()))
            {
                if (!enabled)
                {
                    Console.WriteLine("Secure tunnel: refused, the tunnel service is not enabled.");
                    return;
                }

                try
                {
                    await secure.AuthenticateAsServerAsync(certificate);
                    await vnc.ConnectAsync(IPAddress.Loopback, localPort);
                    Console.WriteLine($"Secure tunnel: carrying a connection to the VNC port {localPort}.");
                    var stream = vnc.GetStream();
                    await Task.WhenAny(secure.CopyToAsync(stream), stream.CopyToAsync(secure));
                }
                catch (Exception e) when (e is IOException || e is SocketException || e is AuthenticationException)
                {
                    Console.WriteLine($"Secure tunnel: {e.Message}");
                }
            }
        }
    }
}
