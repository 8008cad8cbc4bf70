/*
 * Caches one RmDeviceService per XmlRMDevice and creates it on first request. On new-project,
 * project-loaded and device-removed messages it disposes and drops the services of devices the
 * lister no longer returns. A single lock guards the dictionary for both paths.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.Linq;
using VisuNetCC4.CommunicationServices.Monitoring;
using VisuNetCC4.Infrastructure.Messages;
using VisuNetCC4.Models;
using VisuNetCC4.Models.Messages;

namespace VisuNetCC4.CommunicationServices
{
    public class RmDeviceServiceLocator
    {
        private readonly IMessenger _messenger;
        private readonly IRmDeviceLister _rmDeviceLister;
        private readonly IEnterRmPasswordPrompter _passwordPrompter;
        private readonly Dictionary<XmlRMDevice, RmDeviceService> _deviceServiceInstances;
        private readonly object _syncLock = new object();

        public RmDeviceServiceLocator(IMessenger messenger, IRmDeviceLister rmDeviceLister)
        {
            _messenger = messenger;
            _rmDeviceLister = rmDeviceLister;
            _deviceServiceInstances = new Dictionary<XmlRMDevice, RmDeviceService>();

            _messenger.Register<NewProjectCreatedMessage>(this, msg =>
            {
                ClearUnnecessaryServices();
            });
            _messenger.Register<ProjectLoadedMessage>(this, msg =>
            {
                ClearUnnecessaryServices();
            });
            _messenger.Register<RmDeviceRemovedMessage>(this, (msg) =>
            {
                ClearUnnecessaryServices();
            });
        }

        /// <summary>
        /// Creation happens under the lock, so concurrent callers for one device get the same
        /// service instance.
        /// </summary>
        public RmDeviceService GetInstance(XmlRMDevice rmDevice)
        {
            lock (_syncLock)
            {
                if (!_deviceServiceInstances.ContainsKey(rmDevice))
                {
                    _deviceServiceInstances[rmDevice] = new RmDeviceService(rmDevice, _messenger);
                }

                return _deviceServiceInstances[rmDevice];
            }
        }

        /// <summary>
        /// Disposes of any RmDevice services that the RmDeviceLister no longer has in its collection.
        /// </summary>
        private void ClearUnnecessaryServices()
        {
            lock (_syncLock)
            {
                // A HashSet gives fast membership checks while scanning the cached keys.
                var allRms = new HashSet<XmlRMDevice>(_rmDeviceLister.GetRmDevices());
                // ToList snapshots the keys to remove, since removing from the dictionary while
                // enumerating Keys would throw.
                foreach (var del in _deviceServiceInstances.Keys.Where(rm => !allRms.Contains(rm)).ToList())
                {
                    // The service is disposed before its entry is dropped, so no cached service is
                    // lost undisposed.
                    _deviceServiceInstances[del].Dispose();
                    _deviceServiceInstances.Remove(del);
                }
            }
        }
    }
}
