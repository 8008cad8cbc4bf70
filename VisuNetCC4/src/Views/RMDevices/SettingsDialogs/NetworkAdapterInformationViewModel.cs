/*
 * Wraps one adapter settings contract for binding. The read-only properties pass its values
 * straight through. Each editable setter writes the new value into that same contract object and
 * then raises PropertyChanged, so the contract always holds what the user last entered. No copy is
 * made, so whoever holds the contract sees the edits at once.
 */
namespace VisuNetCC4.Views.RMDevices.SettingsDialogs
{
    using DevExpress.Mvvm;
    using VisuNetServiceContracts;

    /// <summary>
    /// One network adapter of the device in the system settings dialog. It edits the adapter's
    /// settings contract in place; name, description and MAC address are only shown.
    /// </summary>
    public class NetworkAdapterInformationViewModel : BindableBase
    {
        public NetworkAdapterInformationViewModel(NetworkAdapterInformation adapter)
        {
            // The adapter is not checked here; a null one makes every later property access throw
            // a NullReferenceException.
            this.Adapter = adapter;
        }

        public NetworkAdapterInformation Adapter { get; }

        /// <summary>
        /// These pass-through getters raise no notifications, so a later change to these contract
        /// values reaches the view only when it reads again.
        /// </summary>
        public string NetworkAdapterName => this.Adapter.NetworkAdapterName;

        public string NetworkAdapterDescription => this.Adapter.NetworkAdapterDescription;

        public string MacAddress => this.Adapter.MacAddress;

        public bool Dhcp
        {
            get => this.Adapter.Dhcp;
            set
            {
                // The value is written before the notification so that bound readers get the new
                // value. There is no equality check, so every set raises the event, even when the
                // value is unchanged.
                this.Adapter.Dhcp = value;
                this.RaisePropertyChanged(() => this.Dhcp);
            }
        }

        public string IpAddress
        {
            get => this.Adapter.IpAddress;
            set
            {
                this.Adapter.IpAddress = value;
                this.RaisePropertyChanged(() => this.IpAddress);
            }
        }

        public string SubnetMask
        {
            get => this.Adapter.SubnetMask;
            set
            {
                this.Adapter.SubnetMask = value;
                this.RaisePropertyChanged(() => this.SubnetMask);
            }
        }

        public string DefaultGateway
        {
            get => this.Adapter.DefaultGateway;
            set
            {
                this.Adapter.DefaultGateway = value;
                this.RaisePropertyChanged(() => this.DefaultGateway);
            }
        }

        public bool AutomaticDNS
        {
            get => this.Adapter.AutomaticDNS;
            set
            {
                this.Adapter.AutomaticDNS = value;
                this.RaisePropertyChanged(() => this.AutomaticDNS);
            }
        }

        public string DnsServer
        {
            get => this.Adapter.DnsServer;
            set
            {
                this.Adapter.DnsServer = value;
                this.RaisePropertyChanged(() => this.DnsServer);
            }
        }
    }
}
