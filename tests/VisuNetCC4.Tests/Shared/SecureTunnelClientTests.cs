/*
 * Exercises SecureTunnelClient over loopback: a plain TCP connection to the tunnel's local port is
 * carried over TLS to a remote, which is either a TlsEchoServer or a port where nothing listens.
 * Each test builds settings, subscribes to OnError to collect the reported SecureTunnelError
 * values, calls Start, connects to the local port found in the settings afterwards, and calls Stop
 * in a finally block. The echo server accepts one connection, authenticates with a freshly
 * generated self-signed certificate and sends back what it reads, so matching bytes show that data
 * passed the tunnel in both directions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using VisuNetCC4.Shared.Models;
using VisuNetCC4.Shared.Services;
using Xunit;

namespace VisuNetCC4.Tests.Shared
{
    public class SecureTunnelClientTests
    {
        [Fact]
        public async Task TunnelCarriesBytesOverTlsToTheRemote()
        {
            using (var echo = new TlsEchoServer())
            {
                // No local port is set here; the assertion after Start expects the tunnel to have
                // written a nonzero one into this same settings object.
                var settings = new SecureTunnelClientSettings { SecureTunnelRemoteServer = "127.0.0.1", SecureTunnelRemotePort = echo.Port };
                var client = new SecureTunnelClientService().CreateSecureTunnelClient(settings);
                var errors = new List<SecureTunnelError>();
                // Every reported error is kept so the test can assert the exact sequence, not
                // merely that one occurred.
                client.OnError += (s, e) => errors.Add(e.Error);
                client.Start();
                try
                {
                    Assert.NotEqual(0, settings.SecureTunnelLocalPort);
                    // Values above 127 are included so bytes with the high bit set must also
                    // arrive unchanged.
                    var sent = new byte[] { 1, 2, 3, 250, 251, 252 };
                    using (var local = new TcpClient("127.0.0.1", settings.SecureTunnelLocalPort))
                    {
                        var stream = local.GetStream();
                        // The timeout turns a stalled tunnel into a failing read instead of a hung
                        // test.
                        stream.ReadTimeout = 10000;
                        stream.Write(sent, 0, sent.Length);

                        // Read loops because the echo may come back in several pieces.
                        Assert.Equal(sent, Read(stream, sent.Length));
                    }

                    // The echo loop only ends once its TLS connection closes, so this await
                    // completes, with 6 here, only if closing the local client made the tunnel
                    // close the remote side.
                    Assert.Equal(sent.Length, await echo.Received);
                    // The test certificate is self-signed, so it passes as the device's default one.
                    Assert.Equal(new[] { SecureTunnelError.CertificateUseDefault }, errors.ToArray());
                }
                finally
                {
                    // Stop runs even when an assertion fails, so the tunnel's local port is not
                    // left open.
                    client.Stop();
                }

                Assert.False(client.IsRunning);
            }
        }

        [Fact]
        public void CertificateWithErrorsIsRefusedUnlessIgnored()
        {
            using (var echo = new TlsEchoServer())
            {
                // With default certificates disallowed, the self-signed certificate cannot pass as
                // the device default, as it does in the first test.
                var settings = new SecureTunnelClientSettings { SecureTunnelRemoteServer = "127.0.0.1", SecureTunnelRemotePort = echo.Port, SecureTunnelCertificateAllowDefault = false };
                // Built directly with ignoreCertificateError false, so chain errors are expected
                // to end the connection.
                var client = new SecureTunnelClient(settings, ignoreCertificateError: false);
                var errors = new List<SecureTunnelError>();
                client.OnError += (s, e) => errors.Add(e.Error);
                client.Start();
                try
                {
                    using (var local = new TcpClient("127.0.0.1", settings.SecureTunnelLocalPort))
                    {
                        var stream = local.GetStream();
                        stream.ReadTimeout = 10000;

                        // A read of 0 bytes means the tunnel closed the local connection without
                        // forwarding anything.
                        Assert.Equal(0, stream.Read(new byte[1], 0, 1));
                    }

                    // Contains rather than Equal, since other errors may be reported alongside the
                    // chain error.
                    Assert.Contains(SecureTunnelError.CertificateChainErrors, errors);
                }
                finally
                {
                    client.Stop();
                }
            }
        }

        [Fact]
        public async Task RemoteThatRefusesIsReportedAsListenerNotConnected()
        {
            // Port 0 lets the OS choose a free port; stopping the listener at once leaves a port
            // where nothing listens, so connecting to it is refused.
            var unused = new TcpListener(IPAddress.Loopback, 0);
            unused.Start();
            var refusingPort = ((IPEndPoint)unused.LocalEndpoint).Port;
            unused.Stop();
            var settings = new SecureTunnelClientSettings { SecureTunnelRemoteServer = "127.0.0.1", SecureTunnelRemotePort = refusingPort };
            var client = new SecureTunnelClient(settings);
            // Only the first reported error is captured; TrySetResult ignores later ones instead
            // of throwing.
            var reported = new TaskCompletionSource<SecureTunnelError>();
            client.OnError += (s, e) => reported.TrySetResult(e.Error);
            client.Start();
            try
            {
                using (var local = new TcpClient("127.0.0.1", settings.SecureTunnelLocalPort))
                {
                    var stream = local.GetStream();
                    stream.ReadTimeout = 10000;

                    // The tunnel still accepts the local connection, then closes it when the
                    // remote connect fails, so the read sees end of stream.
                    Assert.Equal(0, stream.Read(new byte[1], 0, 1));
                }

                // The 10 second delay bounds the wait; if it wins, Assert.Same fails instead of
                // the test hanging.
                Assert.Same(reported.Task, await Task.WhenAny(reported.Task, Task.Delay(10000)));
                // Result is read only after the task is known to be complete, so it does not
                // block.
                Assert.Equal(SecureTunnelError.ListenerNotConnected, reported.Task.Result);
            }
            finally
            {
                client.Stop();
            }
        }

        /// <summary>
        /// Reads until count bytes have arrived or the stream ends early; on an early end the rest
        /// of the buffer stays zero, so the caller's comparison fails instead of this helper
        /// throwing.
        /// </summary>
        private static byte[] Read(Stream stream, int count)
        {
            var buffer = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    break;
                }

                read += n;
            }

            return buffer;
        }

        /// <summary>
        /// Accepts one TLS connection on 127.0.0.1 with a self-signed certificate for "localhost"
        /// and sends back what it reads until the other side closes.
        /// </summary>
        private sealed class TlsEchoServer : IDisposable
        {
            /// <summary>
            /// Port 0 lets the OS pick a free port, exposed through Port after Start.
            /// </summary>
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

            public TlsEchoServer()
            {
                this.listener.Start();
                // Echoing starts in the constructor so the listener is already accepting before
                // the tunnel connects; Received completes only after one client has connected and
                // gone.
                this.Received = this.EchoAsync(CreateSelfSignedCertificate());
            }

            public int Port => ((IPEndPoint)this.listener.LocalEndpoint).Port;

            /// <summary>
            /// The number of bytes echoed.
            /// </summary>
            public Task<int> Received { get; }

            public void Dispose()
            {
                // Only the listener is stopped here; the accepted client and its TLS stream are
                // disposed inside EchoAsync.
                this.listener.Stop();
            }

            private async Task<int> EchoAsync(X509Certificate2 certificate)
            {
                using (var client = await this.listener.AcceptTcpClientAsync())
                using (var secure = new SslStream(client.GetStream()))
                {
                    // Server-side authentication only; no client certificate is requested.
                    await secure.AuthenticateAsServerAsync(certificate);
                    var buffer = new byte[1024];
                    var total = 0;
                    try
                    {
                        int read;
                        // Each chunk is written back before it is counted, so total is the number
                        // of bytes both read and echoed.
                        while ((read = await secure.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            await secure.WriteAsync(buffer, 0, read);
                            total += read;
                        }
                    }
                    catch (IOException)
                    {
                        // The tunnel closed the connection without ending TLS first.
                    }

                    // When the tunnel drops the connection abruptly, the count reached so far is
                    // still returned.
                    return total;
                }
            }

            private static X509Certificate2 CreateSelfSignedCertificate()
            {
                var random = new SecureRandom();
                var keyGenerator = new RsaKeyPairGenerator();
                keyGenerator.Init(new KeyGenerationParameters(random, 2048));
                var keys = keyGenerator.GenerateKeyPair();
                // Issuer and subject are the same name and the certificate is signed with its own
                // private key, which makes it self-signed.
                var name = new X509Name("CN=localhost");
                var generator = new X509V3CertificateGenerator();
                generator.SetSerialNumber(BigInteger.One);
                generator.SetIssuerDN(name);
                generator.SetSubjectDN(name);
                // A day's margin either side of now keeps the certificate valid despite small
                // clock differences.
                generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
                generator.SetNotAfter(DateTime.UtcNow.AddDays(1));
                generator.SetPublicKey(keys.Public);
                var certificate = generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private, random));

                // Key and certificate are saved together as PKCS#12 and loaded back with the same
                // password, giving an X509Certificate2 with its private key attached, which
                // AuthenticateAsServerAsync needs.
                var store = new Pkcs12StoreBuilder().Build();
                store.SetKeyEntry("tunnel", new AsymmetricKeyEntry(keys.Private), new[] { new X509CertificateEntry(certificate) });
                using (var pfx = new MemoryStream())
                {
                    store.Save(pfx, "test".ToCharArray(), random);
                    return new X509Certificate2(pfx.ToArray(), "test", X509KeyStorageFlags.Exportable);
                }
            }
        }
    }
}
