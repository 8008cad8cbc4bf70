/*
 * Tests the device-service locator and the polling monitor. The test class itself supplies the
 * device list, a zero refresh timeout and a dispatcher that runs actions inline. GetRmDevices
 * returns a copy of the devices list, so a test changes what the locator and monitor see by
 * editing that list and then sending a message. Monitor overrides Start to call Poll directly, and
 * WaitFor gives the status updates up to ten seconds to land.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.CommunicationServices.Monitoring;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Infrastructure.Messages;
using VisuNetCC4.Models;
using Xunit;

namespace VisuNetCC4.Tests.Communication
{
    /// <summary>
    /// Shares the Device services collection with RmDeviceServiceTests, which rebinds the same
    /// factory-reset service, so their tests never run at the same time.
    /// </summary>
    [Collection("Device services")]
    public class MonitoringTests : IRmDeviceLister, IRmDeviceMonitoringServiceSettingProvider, IDispatcher
    {
        private readonly List<XmlRMDevice> devices = new List<XmlRMDevice>();
        private readonly Messenger messenger = new Messenger();

        public MonitoringTests()
        {
            IoC.Instance.Kernel.Bind<IFactoryResetStateService>().ToMethod(context => new RmDeviceServiceTests.FactoryResetState());
        }

        public int RefreshCycleTimeout => 0;

        public IList<XmlRMDevice> GetRmDevices() => devices.ToList();

        /// <summary>
        /// Runs the action on the calling thread, so whatever the monitor dispatches happens at
        /// once.
        /// </summary>
        public void Invoke(Action action) => action();

        public Task InvokeAsync(Action action)
        {
            action();
            return Task.CompletedTask;
        }

        [Fact]
        public void LocatorKeepsOneServicePerDeviceUntilTheDeviceLeavesTheProject()
        {
            var first = new XmlRMDevice("127.0.0.1", 1);
            var second = new XmlRMDevice("127.0.0.1", 2);
            devices.AddRange(new[] { first, second });
            var locator = new RmDeviceServiceLocator(messenger, this);

            var service = locator.GetInstance(first);
            var other = locator.GetInstance(second);
            devices.Remove(first);
            // With first removed from the project, the loaded-project message makes the locator
            // drop its service for it, while second keeps its own.
            messenger.Send(new ProjectLoadedMessage());

            Assert.NotSame(service, other);
            Assert.Same(other, locator.GetInstance(second));
            Assert.NotSame(service, locator.GetInstance(first));
        }

        [Fact]
        public async Task PolledDevicesGetTheirStatusWrittenBack()
        {
            // Ports with no listener, so connecting fails and the devices end up Offline.
            var polled = new XmlRMDevice("127.0.0.1", RmDeviceServiceTests.UnusedPort());
            var notInProject = new XmlRMDevice("127.0.0.1", RmDeviceServiceTests.UnusedPort());
            devices.Add(polled);
            var monitor = new Monitor(new RmDeviceServiceLocator(messenger, this), this, messenger);

            monitor.Start();
            await WaitFor(() => polled.Status == ConnectionStatus.Offline);
            // A device outside the project is still polled when an immediate refresh is requested
            // for it.
            messenger.Send(new RequestImmediateRefreshMessage(notInProject));
            await WaitFor(() => notInProject.Status == ConnectionStatus.Offline);
        }

        private static async Task WaitFor(Func<bool> condition)
        {
            // 200 tries of 50 ms, ten seconds at most; the final assert turns a timeout into a
            // failure.
            for (var i = 0; i < 200 && !condition(); i++)
            {
                await Task.Delay(50);
            }

            Assert.True(condition());
        }

        private class Monitor : RmDeviceAsyncMonitoringService
        {
            public Monitor(RmDeviceServiceLocator locator, MonitoringTests test, IMessenger messenger)
                : base(locator, test, test, test, messenger)
            {
            }

            public override void Start() => Poll();
        }
    }
}
