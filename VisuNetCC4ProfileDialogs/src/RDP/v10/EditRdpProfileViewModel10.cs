/*
 * Holds the editable settings of an RDP connection profile for the v10 dialog, mostly as
 * auto-properties marked XmlSetting. The constructor builds the base from the profile and device
 * and then calls Load. Choosing a NetworkConnectionType rewrites six visual flags and
 * EnablePerformanceFlags as a preset, and switching the lifeness check on turns automatic
 * reconnect off. The column indexer adds a port check on top of the base validation.
 */
using System.ComponentModel.DataAnnotations;
using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.ProfileDialogs.Properties;
using VisuNetCC4.ProfileDialogs.RDP.v12.Enum;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.ProfileDialogs.RDP.v10
{
    public class EditRdpProfileViewModel10 : EditProfileBaseViewModel
    {
        /// <summary>
        /// Backing field for NetworkConnectionType; the setter writes it only after the matching
        /// preset has been applied to the flags.
        /// </summary>
        private RdpNetworkConnectionTypeEnum _networkConnectionType;
        /// <summary>
        /// Backing field for LifenessCheckEnabled; the setter compares against it so that setting
        /// the same value again does nothing.
        /// </summary>
        private bool _lifenessCheckEnabled;

        [XmlSetting]
        public virtual string RemoteServer { get; set; }

        [XmlSetting]
        public virtual int RemotePort { get; set; }

        [XmlSetting]
        public virtual string UserName { get; set; }

        /// <summary>
        /// Marked Encrypted, unlike the plain UserName and RemoteServer strings around it.
        /// </summary>
        [XmlSetting(XmlSettingsOptions.Encrypted)]
        public virtual string UserPassword { get; set; }

        /// <summary>
        /// UserPasswordChanged and EnablePerformanceFlags carry no XmlSetting attribute; in this
        /// class EnablePerformanceFlags is assigned only by the NetworkConnectionType setter.
        /// </summary>
        public virtual bool UserPasswordChanged { get; set; }

        public virtual bool EnablePerformanceFlags { get; set; }

        /// <summary>
        /// The setter overwrites DesktopBackgroundEnabled through VisualStylesEnabled, so order
        /// matters: a flag assigned after this property keeps its own value, while one assigned
        /// before it is replaced by the preset.
        /// </summary>
        [XmlSetting(XmlSettingsOptions.LoadFirst)]
        public RdpNetworkConnectionTypeEnum NetworkConnectionType
        {
            get
            {
                return _networkConnectionType;
            }
            set
            {
                // Presets run from leanest to richest: Modem turns all six visual flags off,
                // LowSpeedBroadband keeps only visual styles, Satellite and HighSpeedBroadband add
                // desktop composition, WAN and LAN turn all six on, each with
                // EnablePerformanceFlags true. A value matching no case leaves the flags as they
                // were but is still stored below.
                switch (value)
                {
                    case RdpNetworkConnectionTypeEnum.Modem:
                        DesktopBackgroundEnabled = false;
                        FontSmoothingEnabled = false;
                        DesktopCompositionEnabled = false;
                        ShowWindowContentsWhileDraggingEnabled = false;
                        MenuAndWindowAnimationEnabled = false;
                        VisualStylesEnabled = false;
                        EnablePerformanceFlags = true;
                        break;
                    case RdpNetworkConnectionTypeEnum.LowSpeedBroadband:
                        DesktopBackgroundEnabled = false;
                        FontSmoothingEnabled = false;
                        DesktopCompositionEnabled = false;
                        ShowWindowContentsWhileDraggingEnabled = false;
                        MenuAndWindowAnimationEnabled = false;
                        VisualStylesEnabled = true;
                        EnablePerformanceFlags = true;
                        break;
                    case RdpNetworkConnectionTypeEnum.Satellite:
                    case RdpNetworkConnectionTypeEnum.HighSpeedBroadband:
                        DesktopBackgroundEnabled = false;
                        FontSmoothingEnabled = false;
                        DesktopCompositionEnabled = true;
                        ShowWindowContentsWhileDraggingEnabled = false;
                        MenuAndWindowAnimationEnabled = false;
                        VisualStylesEnabled = true;
                        EnablePerformanceFlags = true;
                        break;
                    case RdpNetworkConnectionTypeEnum.WAN:
                    case RdpNetworkConnectionTypeEnum.LAN:
                        DesktopBackgroundEnabled = true;
                        FontSmoothingEnabled = true;
                        DesktopCompositionEnabled = true;
                        ShowWindowContentsWhileDraggingEnabled = true;
                        MenuAndWindowAnimationEnabled = true;
                        VisualStylesEnabled = true;
                        EnablePerformanceFlags = true;
                        break;
                    // Same six flags as WAN and LAN; the only difference is that
                    // EnablePerformanceFlags ends up false.
                    case RdpNetworkConnectionTypeEnum.AutoDetect:
                        DesktopBackgroundEnabled = true;
                        FontSmoothingEnabled = true;
                        DesktopCompositionEnabled = true;
                        ShowWindowContentsWhileDraggingEnabled = true;
                        MenuAndWindowAnimationEnabled = true;
                        VisualStylesEnabled = true;
                        EnablePerformanceFlags = false;
                        break;
                }

                // Stored and announced after the switch, so a listener reacting to this change
                // already sees the preset flags; the flags themselves are auto-properties and
                // raise no notification here.
                _networkConnectionType = value;
                RaisePropertyChanged(nameof(NetworkConnectionType));
            }
        }

        [XmlSetting]
        public virtual bool DesktopBackgroundEnabled { get; set; }

        [XmlSetting]
        public virtual bool FontSmoothingEnabled { get; set; }

        [XmlSetting]
        public virtual bool DesktopCompositionEnabled { get; set; }

        [XmlSetting]
        public virtual bool ShowWindowContentsWhileDraggingEnabled { get; set; }

        [XmlSetting]
        public virtual bool MenuAndWindowAnimationEnabled { get; set; }

        [XmlSetting]
        public virtual bool VisualStylesEnabled { get; set; }

        [XmlSetting]
        public virtual bool LifenessCheckEnabled
        {
            get => _lifenessCheckEnabled;
            set
            {
                // A repeated assignment of the current value returns at once, without notifying
                // and without touching EnableAutoReconnect.
                if (value != _lifenessCheckEnabled)
                {
                    _lifenessCheckEnabled = value;
                    RaisePropertyChanged(nameof(LifenessCheckEnabled));

                    // Turning the check on forces EnableAutoReconnect to false; turning it off
                    // leaves EnableAutoReconnect as it was. No notification is raised for the
                    // reconnect change.
                    if (value)
                    {
                        EnableAutoReconnect = false;
                    }
                }
            }
        }

        [XmlSetting]
        public virtual bool EnableAutoReconnect { get; set; }

        [XmlSetting]
        public virtual int MaxReconnectAttempts { get; set; }

        [XmlSetting]
        public virtual bool EnableKeepAlive { get; set; }

        [XmlSetting]
        public virtual int KeepAliveIntervalSeconds { get; set; }

        [XmlSetting]
        public virtual bool EnableIdleTimeout { get; set; }

        [XmlSetting]
        public virtual int IdleTimeoutMinutes { get; set; }

        [XmlSetting]
        public virtual bool ConnectToAdministerServer { get; set; }

        [XmlSetting]
        public virtual bool Fullscreen { get; set; }

        [XmlSetting(XmlSettingsOptions.Optional, "")]
        public virtual string DisplayScreenDeviceName { get; set; }

        [XmlSetting]
        public virtual RdpColorDepthEnum ColorDepth { get; set; }

        [XmlSetting]
        public virtual bool EnableSmartSizing { get; set; }

        [XmlSetting]
        public virtual bool DisplayConnectionBar { get; set; }

        [XmlSetting]
        public virtual bool ConnectionBarPinned { get; set; }

        [XmlSetting]
        public virtual bool EnableMultiMonitor { get; set; }

        [XmlSetting]
        public virtual ApplyWindowsKeyCombinationsEnum ApplyWindowsKeyCombinations { get; set; }

        [XmlSetting]
        public virtual bool RedirectPrinters { get; set; }

        [XmlSetting]
        public virtual bool RedirectClipboard { get; set; }

        [XmlSetting]
        public virtual bool RedirectSmartCards { get; set; }

        [XmlSetting]
        public virtual bool RedirectPorts { get; set; }

        [XmlSetting]
        public virtual bool RedirectPnpDevices { get; set; }

        [XmlSetting]
        public virtual bool RedirectDrives { get; set; }

        [XmlSetting]
        public virtual bool RedirectDynamicDrives { get; set; }

        [XmlSetting]
        public virtual string StartProgram { get; set; }

        [XmlSetting]
        public virtual AuthenticationLevelEnum AuthenticationLevel { get; set; }

        [XmlSetting]
        public virtual bool EnableCredSspSupport { get; set; }

        [XmlSetting]
        public virtual string LoadBalanceInfo { get; set; }

        [XmlSetting]
        public virtual int DesktopWidth { get; set; }

        [XmlSetting]
        public virtual int DesktopHeight { get; set; }

        public EditRdpProfileViewModel10(ProfileItem profile, XmlRMDevice device)
            : base(profile, device)
        {
            // Load runs once the base holds the profile and device, so the NetworkConnectionType
            // preset logic can already take effect while the object is being built.
            Load();
        }

        /// <summary>
        /// The base message for the column is kept unless the column is RemotePort and the port is
        /// below 1, in which case the port error text replaces it. For example, RemotePort 0 or -5
        /// yields the error, while 3389 yields whatever the base returned. Every other column gets
        /// the base result unchanged.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                var result = base[columnName];

                if (columnName == nameof(RemotePort))
                {
                    if (RemotePort < 1)
                    {
                        result = Strings.PortMustBePositiveInteger_ErrorMessage;
                    }
                }

                return result;
            }
        }
    }
}
