/*
 * Checks how RmDeviceService classifies faults and how it reports a device it cannot reach.
 * Classifier subclasses the service only to reach its protected static checks. FactoryResetState
 * lets a test put a host into factory reset by setting Hosts, and UnusedPort finds a loopback port
 * with no listener so that connections fail.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Models;
using Xunit;

namespace VisuNetCC4.Tests.Communication
{
    [Collection("Device services")]
    public class RmDeviceServiceTests
    {
        [Fact]
        public void FaultsAreClassifiedByTheirMessages()
        {
            // One matching message in the array is enough, even when the first message is
            // unrelated; the reworded sentence below does not count as a bad password.
            Assert.True(Classifier.InvalidPassword(new[] { "outer", "invalid password. Try again" }));
            Assert.False(Classifier.InvalidPassword(new[] { "The password is invalid." }));
            Assert.True(Classifier.ClockSkew(new[] { "The message is outside the clock skew." }));
            // A failure to verify message security also counts as probable clock skew.
            Assert.True(Classifier.ClockSkew(new[] { "An error occurred when verifying security for the message." }));
            Assert.False(Classifier.ClockSkew(new[] { "Invalid password." }));
        }

        [Fact]
        public async Task UnreachableDeviceIsOfflineUnlessItIsBeingFactoryReset()
        {
            var resetting = new FactoryResetState();
            // Binds the captured instance, so later changes to Hosts reach the service.
            IoC.Instance.Kernel.Bind<IFactoryResetStateService>().ToMethod(context => resetting);
            var device = new XmlRMDevice("127.0.0.1", UnusedPort());
            var service = new RmDeviceService(device, new Messenger());

            var offline = await service.GetOnlineDataAsync();
            // Set after the first call, which shows that the service checks the reset state on
            // each call.
            resetting.Hosts = "127.0.0.1";
            var inReset = await service.GetOnlineDataAsync();

            Assert.Equal(ConnectionStatus.Offline, offline.Status);
            Assert.Null(offline.OnlineData);
            Assert.Equal(ConnectionStatus.FactoryReset, inReset.Status);
        }

        internal static int UnusedPort()
        {
            // Port 0 lets the operating system pick a free port, and stopping the listener leaves
            // that port without a listener.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        internal class FactoryResetState : IFactoryResetStateService
        {
            public string Hosts { get; set; } = string.Empty;

            /// <summary>
            /// A host counts as being in reset when its name occurs anywhere in Hosts.
            /// </summary>
            public bool IsInsideFactoryResetState(string hostName) => Hosts.Contains(hostName);
        }

        private class Classifier : RmDeviceService
        {
            /// <summary>
            /// Private and never constructed; the null device and new Messenger only satisfy the
            /// base constructor.
            /// </summary>
            private Classifier() : base(null, new Messenger())
            {
            }

            public static bool InvalidPassword(string[] messages) => IsInvalidPasswordFault(messages);

            public static bool ClockSkew(string[] messages) => IsProbablyDueToClockSkew(messages);
        }
    }
}
