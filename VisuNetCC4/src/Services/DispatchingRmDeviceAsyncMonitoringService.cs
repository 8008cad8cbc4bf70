using System;
using System.Windows.Threading;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.CommunicationServices.Monitoring;
using VisuNetCC4.Infrastructure.Interfaces;
using IDispatcher = VisuNetCC4.Infrastructure.Interfaces.IDispatcher;

namespace VisuNetCC4.Services
{
    /// <summary>
    /// Service to frequently monitor RM devices by polling
    /// </summary>
    class DispatchingRmDeviceAsyncMonitoringService : RmDeviceAsyncMonitoringService
    {
        /// <summary>
        /// Created by Start; calling Start again creates a second timer while the first one keeps
        /// ticking.
        /// </summary>
        private DispatcherTimer _timer;
        
        /// <summary>
        /// Create a new instance of type <see cref="DispatchingRmDeviceAsyncMonitoringService"/>
        /// </summary>
        /// <param name="rmDeviceServiceLocator">The service locator for rm engineering services.</param>
        /// <param name="rmDeviceLister">The RM lister to poll.</param>
        /// <param name="settingsProvider">The settings provider.</param>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="messenger">The messenger.</param>
        public DispatchingRmDeviceAsyncMonitoringService(
            RmDeviceServiceLocator rmDeviceServiceLocator, 
            IRmDeviceLister rmDeviceLister,
            IRmDeviceMonitoringServiceSettingProvider settingsProvider,
            IDispatcher dispatcher,
            DevExpress.Mvvm.IMessenger messenger)
            : base(rmDeviceServiceLocator, rmDeviceLister, settingsProvider, dispatcher, messenger)
        {
        }

        /// <summary>
        /// Start a background polling routine
        /// </summary>
        public override void Start()
        {
            // A DispatcherTimer raises Tick on the thread that created it, so Start must run on
            // the UI thread, and every Poll call runs there once per second.
            _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            _timer.Tick += (s, ea) => Poll();
            _timer.Start();
        }
    }
}
