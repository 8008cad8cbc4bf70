/*
 * Runs a ten-second discovery search for ILanroLin4Service endpoints and collects the host name
 * and port of each answer in FoundDevices. Each add goes through the dispatcher, so the collection
 * is changed on the dispatcher's thread. IsScanning stays true for the length of the search, and
 * CanScan is false while it does.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using VisuNetCC4.CommunicationServices.Services;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetServiceContracts;

namespace VisuNetCC4.Dialogs
{
    /// <summary>
    /// Finds the devices that answer a WS-Discovery search on the network.
    /// </summary>
    [POCOViewModel]
    public class ScanDevicesViewModel : ViewModelBase
    {
        public static ScanDevicesViewModel Create()
        {
            return ViewModelSource.Create(() => new ScanDevicesViewModel());
        }

        protected ScanDevicesViewModel()
        {
        }

        public ObservableCollection<RMDeviceCommunicationItem> FoundDevices { get; } = new ObservableCollection<RMDeviceCommunicationItem>();

        public virtual bool IsScanning { get; protected set; }

        public async Task Scan()
        {
            IsScanning = true;
            // Each scan starts from an empty list.
            FoundDevices.Clear();
            var dispatcher = IoC.Instance.Get<IDispatcher>();
            try
            {
                await LanroLinService.Instance.FindServicesAsync(typeof(ILanroLin4Service), TimeSpan.FromSeconds(10),
                    address => dispatcher.Invoke(() => FoundDevices.Add(new RMDeviceCommunicationItem { HostName = address.Uri.Host, Port = address.Uri.Port })),
                    CancellationToken.None);
            }
            catch (Exception ex)
            {
                // A failed search is only logged; devices found before the failure stay in the
                // list.
                Log.Error(this, "Searching for devices failed", ex);
            }

            // Reset after the catch, so a failed scan can be started again.
            IsScanning = false;
        }

        public bool CanScan()
        {
            return !IsScanning;
        }
    }
}
