// Stand-in for the device's WCF service: the console host (address, bindings, certificate, password check); Windows only.
using System;
using System.IdentityModel.Selectors;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Discovery;
using System.ServiceModel.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using VisuNetServiceContracts;

namespace DeviceService
{
    /// <summary>
    /// DeviceService.exe [host] [port] [certificate] [pfx password]: serves one device at
    /// net.tcp://host:port/VisuNetCC4Service (defaults 127.0.0.1 and 8023), metadata at .../mex.
    /// The certificate is a .pfx file path, or the subject name of a certificate with a private
    /// key in LocalMachine\My or CurrentUser\My (default "localhost"); the secure tunnel uses it too
    /// (Tunnel). It answers WS-Discovery probes on UDP. Mono's WCF cannot host it.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var host = args.Length > 0 ? args[0] : "127.0.0.1";
            var port = args.Length > 1 ? int.Parse(args[1]) : 8023;
            var baseAddress = new Uri($"net.tcp://{host}:{port}/VisuNetCC4Service");

            // Buffered, message security with user name and secure conversation: the client
            // turns this binding into a CustomBinding and reads those elements.
            var secure = new NetTcpBinding(SecurityMode.Message)
            {
                HostNameComparisonMode = HostNameComparisonMode.Exact,
                MaxReceivedMessageSize = 10000000,
                MaxBufferSize = 10000000,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max
            };
            secure.Security.Message.ClientCredentialType = MessageCredentialType.UserName;

            // Streamed, no security: the upload checks the user and hash in its message headers.
            var upload = new NetTcpBinding(SecurityMode.None)
            {
                HostNameComparisonMode = HostNameComparisonMode.Exact,
                TransferMode = TransferMode.Streamed,
                MaxReceivedMessageSize = long.MaxValue,
                ReceiveTimeout = TimeSpan.FromMinutes(30),
                ReaderQuotas = XmlDictionaryReaderQuotas.Max
            };
            var mex = new NetTcpBinding(SecurityMode.None) { HostNameComparisonMode = HostNameComparisonMode.Exact };

            using (var serviceHost = new ServiceHost(typeof(DeviceService), baseAddress))
            {
                serviceHost.Description.Behaviors.Add(new ServiceMetadataBehavior());
                serviceHost.AddServiceEndpoint(typeof(ILanroLin4Service), secure, "Service");
                serviceHost.AddServiceEndpoint(typeof(ILanroLin4MaintenanceService), secure, "Maintenance");
                serviceHost.AddServiceEndpoint(typeof(ILanroLin5UploadService), upload, "Upload");
                serviceHost.AddServiceEndpoint(ServiceMetadataBehavior.MexContractName, mex, "mex");

                // "Find devices..." finds the device by a WS-Discovery probe.
                serviceHost.Description.Behaviors.Add(new ServiceDiscoveryBehavior());
                serviceHost.AddServiceEndpoint(new UdpDiscoveryEndpoint());
                var certificate = LoadCertificate(args.Length > 2 ? args[2] : "localhost", args.Length > 3 ? args[3] : null);
                serviceHost.Credentials.ServiceCertificate.Certificate = certificate;
                serviceHost.Credentials.UserNameAuthentication.UserNamePasswordValidationMode = UserNamePasswordValidationMode.Custom;
                serviceHost.Credentials.UserNameAuthentication.CustomUserNamePasswordValidator = new PasswordValidator();
                serviceHost.Open();
                Tunnel.Start(host, certificate);

                Console.WriteLine($"Device stand-in at {baseAddress} (metadata at {baseAddress}/mex). Enter or Ctrl+C stops it.");
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                Task.Run(() =>
                {
                    if (Console.ReadLine() != null)
                    {
                        stop.Set();
                    }
                });
                stop.Wait();
                serviceHost.Close();
            }
        }

        private static X509Certificate2 LoadCertificate(string fileOrSubject, string password)
        {
            if (File.Exists(fileOrSubject))
            {
                return new X509Certificate2(fileOrSubject, password);
            }

            foreach (var location in new[] { StoreLocation.LocalMachine, StoreLocation.CurrentUser })
            {
                var store = new X509Store(StoreName.My, location);
                store.Open(OpenFlags.ReadOnly);
                var found = store.Certificates.Find(X509FindType.FindBySubjectName, fileOrSubject, false);
                store.Close();
                foreach (var certificate in found)
                {
                    if (certificate.HasPrivateKey)
                    {
                        return certificate;
                    }
                }
            }

            throw new InvalidOperationException($"No certificate: \"{fileOrSubject}\" is neither a .pfx file nor the subject of a certificate with a private key in LocalMachine\\My or CurrentUser\\My.");
        }
    }

    /// <summary>
    /// Accepts "Administrator" with the device's current password hash; the client recognises
    /// the fault text.
    /// </summary>
    internal class PasswordValidator : UserNamePasswordValidator
    {
        public override void Validate(string userName, string password)
        {
            if (userName != "Administrator" || password != Device.PasswordHash)
            {
                throw new FaultException("Invalid password.");
            }
        }
    }
}
