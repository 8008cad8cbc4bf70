/*
 * Runs the enter password command and the broadcast command with fake dialog services, and checks
 * what they change on devices and which device services they reach. The password test watches
 * refresh requests through a messenger bound in the kernel. The broadcast test counts the device
 * service's calls through a log4net memory appender, and counts which services were made through a
 * messenger that records its recipients.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using VisuNetCC4.Commands;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.CommunicationServices.Monitoring;
using VisuNetCC4.Dialogs;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Shared.Services;
using VisuNetCC4.Tests.Communication;
using Xunit;

namespace VisuNetCC4.Tests.App
{
    /// <summary>
    /// The password and broadcast commands the device views run, with their dialogs answered by
    /// the test.
    /// </summary>
    [Collection("App")]
    public class DeviceCommandTests
    {
        /// <summary>
        /// Records the names of the views it shows, and lets each test fill in the view model
        /// through FillIn.
        /// </summary>
        private readonly FakeDialogService dialogs = new FakeDialogService();

        [Fact]
        public async Task EnteredPasswordIsHashedIntoTheDeviceAndTheDeviceIsRefreshed()
        {
            var messenger = new Messenger();
            // The command's refresh request arrives on this messenger, where the test collects the
            // requested devices.
            IoC.Instance.Kernel.Bind<IMessenger>().ToMethod(context => messenger);
            var refreshed = new List<XmlRMDevice>();
            messenger.Register<RequestImmediateRefreshMessage>(this, msg => refreshed.Add(msg.RmDevice));
            var device = new XmlRMDevice("127.0.0.1", 8023);
            string host = null;
            dialogs.FillIn = vm =>
            {
                host = ((EnterPasswordViewModel)vm).Host;
                ((EnterPasswordViewModel)vm).Password = "secret";
            };

            // The cancelling service types a password, then picks Cancel: the hash stays that of
            // the empty string and no refresh is asked for.
            await new OpenEnterPasswordDialogCommand(new CancellingDialogService()).ExecuteAsync(device);
            Assert.Equal(PasswordHashingService.HashPassword(string.Empty), device.PasswordHash);
            Assert.Empty(refreshed);

            // The second run types "secret", which is hashed into the device, and the device is
            // refreshed once.
            await new OpenEnterPasswordDialogCommand(dialogs).ExecuteAsync(device);
            Assert.Equal(nameof(EnterPasswordDialog), dialogs.Shown.Single());
            Assert.Equal("127.0.0.1:8023", host);
            Assert.Equal(PasswordHashingService.HashPassword("secret"), device.PasswordHash);
            Assert.Same(device, refreshed.Single());
        }

        /// <summary>
        /// Mono's WCF fails each call inside the device service, which logs it and answers a status
        /// that ShowNotificationAsync drops: the test counts the calls by the service's log entry and
        /// sees which devices got a service by the messenger registration each service makes.
        /// </summary>
        [Fact]
        public async Task BroadcastReachesTheServiceOfEachOnlineDeviceOnly()
        {
            IoC.Instance.Kernel.Bind<IFactoryResetStateService>().ToMethod(context => new RmDeviceServiceTests.FactoryResetState());
            var online = new[] { Device(ConnectionStatus.Online), Device(ConnectionStatus.Online) };
            // Offline and IncorrectPassword both count as not online, so neither may get a
            // service.
            var offline = new[] { Device(ConnectionStatus.Offline), Device(ConnectionStatus.IncorrectPassword) };
            var messenger = new RecordingMessenger();
            // The locator takes its devices from a fixed list, not from a project.
            var locator = new RmDeviceServiceLocator(messenger, new DeviceList(online.Concat(offline)));
            dialogs.FillIn = vm => ((BroadcastMessageDialogViewModel)vm).Message = "Shift change at 14:00";
            Log.Debug(this, "Broadcast test starts.");
            var log = new MemoryAppender();
            var hierarchy = (Hierarchy)LogManager.GetRepository(typeof(Log).Assembly);
            // Added to the root, so the appender gets events from every logger in Log's
            // repository.
            hierarchy.Root.AddAppender(log);
            try
            {
                // Devices are passed mixed, online and offline in turn, so only the status picks
                // which ones are reached.
                await new BroadcastMessageCommand(dialogs, locator).ExecuteAsync(new[] { offline[0], online[0], offline[1], online[1] });
            }
            finally
            {
                // Removed in finally, so later tests log nothing into it.
                hierarchy.Root.RemoveAppender(log);
            }

            Assert.Equal(nameof(BroadcastMessageDialogView), dialogs.Shown.Single());
            // Counts only events from the RmDeviceService logger whose message begins with the
            // notification title: two calls for two online devices.
            var calls = log.GetEvents().Count(e => e.LoggerName == typeof(RmDeviceService).FullName
                && e.RenderedMessage.StartsWith("Showing notification: " + Strings.BroadcastMessage_NotificationTitle));
            Assert.Equal(2, calls);
            // Copied with ToList before GetInstance is called below, so services made for the
            // offline devices there do not enter the list.
            var services = messenger.Recipients.OfType<RmDeviceService>().ToList();
            Assert.Equal(2, services.Count);
            // GetInstance returns the same service for a device that has one, so Contains finds
            // it.
            Assert.All(online, device => Assert.Contains(locator.GetInstance(device), services));
            Assert.All(offline, device => Assert.DoesNotContain(locator.GetInstance(device), services));
        }

        private static XmlRMDevice Device(ConnectionStatus status)
        {
            return new XmlRMDevice("127.0.0.1", RmDeviceServiceTests.UnusedPort()) { Status = status };
        }

        /// <summary>
        /// Types a password into the dialog, then answers with the Cancel command, to show that the
        /// typed text is dropped.
        /// </summary>
        private class CancellingDialogService : IDialogService
        {
            public UICommand ShowDialog(IEnumerable<UICommand> dialogCommands, string title, string documentType, object viewModel, object parameter, object parentViewModel)
            {
                ((EnterPasswordViewModel)viewModel).Password = "typed, then cancelled";
                return dialogCommands.Single(c => c.IsCancel);
            }
        }

        private class DeviceList : IRmDeviceLister
        {
            private readonly List<XmlRMDevice> devices;

            public DeviceList(IEnumerable<XmlRMDevice> devices)
            {
                // Copies the devices once; GetRmDevices always returns that same list.
                this.devices = devices.ToList();
            }

            public IList<XmlRMDevice> GetRmDevices() => devices;
        }

        /// <summary>
        /// A messenger that also keeps every recipient that registered with it.
        /// </summary>
        private class RecordingMessenger : IMessenger
        {
            private readonly Messenger messenger = new Messenger();

            public List<object> Recipients { get; } = new List<object>();

            /// <summary>
            /// Forwards with a null token, so each registration is recorded once.
            /// </summary>
            public void Register<TMessage>(object recipient, Action<TMessage> action) => Register(recipient, null, action);

            public void Register<TMessage>(object recipient, object token, Action<TMessage> action)
            {
                // Appends on every registration: a recipient registering twice appears twice, so
                // the count of two also means each service registered only once.
                Recipients.Add(recipient);
                messenger.Register(recipient, token, action);
            }

            public void Unregister<TMessage>(object recipient, Action<TMessage> action) => messenger.Unregister(recipient, action);

            public void Unregister<TMessage>(object recipient, object token, Action<TMessage> action) => messenger.Unregister(recipient, token, action);

            public void Send<TMessage>(TMessage message) => messenger.Send(message);

            public void Send<TMessage>(TMessage message, object token) => messenger.Send(message, token);
        }
    }
}
