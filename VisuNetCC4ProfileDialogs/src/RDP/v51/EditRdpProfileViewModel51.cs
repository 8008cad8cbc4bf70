/*
 * Holds the editable settings of an RDP connection profile for a device and produces validation
 * messages for them. Most properties carry XmlSetting attributes, and the constructor hands the
 * profile and device to EditProfileBaseViewModel before calling its Load. Choosing a network
 * connection type applies a preset to the six visual-effect flags and EnablePerformanceFlags.
 * Turning the liveness check on switches auto-reconnect off. Because of these two side effects,
 * the final values depend on the order in which properties are assigned. The indexer adds one port
 * rule on top of the base validation.
 */
using System.Resources;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.ProfileDialogs.RDP.v12.Enum;
using VisuNetCC4.ProfileDialogs.RDP.v51.Enum;
using VisuNetCC4.ProfileDialogs.Services;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Shared.Localization;
using VisuNetCC4.Views.RMDevices.DataTypes;
using Strings = VisuNetCC4.ProfileDialogs.Properties.Strings;

namespace VisuNetCC4.ProfileDialogs.RDP.v51
{
    public class EditRdpProfileViewModel51 : EditProfileBaseViewModel
    {
        private RdpNetworkConnectionTypeEnum _networkConnectionType;
        private bool _lifenessCheckEnabled;

        [XmlSetting]
        public virtual string RemoteServer { get; set; }
        [XmlSetting]
        public virtual int RemotePort { get; set; }
        [XmlSetting]
        public virtual string UserName { get; set; }
        [XmlSetting(XmlSettingsOptions.Encrypted)]
        public virtual string UserPassword { get; set; }
        /// <summary>
        /// Unlike their neighbours, these two properties carry no XmlSetting attribute. In this
        /// class EnablePerformanceFlags is written only by the NetworkConnectionType setter.
        /// </summary>
        public virtual bool UserPasswordChanged { get; set; }
        public virtual bool EnablePerformanceFlags { get; set; }

        /// <summary>
        /// The setter overwrites the visual-effect flags, so whichever is assigned last wins.
        /// Setting this after the individual flags replaces them with the preset, while setting it
        /// first lets the flags keep values assigned afterwards. The attribute carries the
        /// LoadFirst option.
        /// </summary>
        [XmlSetting(XmlSettingsOptions.LoadFirst)]
        public RdpNetworkConnectionTypeEnum NetworkConnectionType
        {
            get { return _networkConnectionType; }
            set
            {
                // A value that matches no case leaves every flag as it was, but is still stored
                // and announced below. For example, moving from Modem to LowSpeedBroadband changes
                // only VisualStylesEnabled, from false to true.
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
                    // Satellite and HighSpeedBroadband share one preset in which only desktop
                    // composition and visual styles are on.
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
                    // WAN and LAN turn every visual effect on and keep the performance flags
                    // enabled.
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
                    // AutoDetect turns every effect on, like WAN and LAN, and is the only case
                    // that sets EnablePerformanceFlags to false.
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
                // The field is written and the change raised even when the value equals the
                // current one, unlike in LifenessCheckEnabled.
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

        /// <summary>
        /// Only a real change is stored and announced. Turning it on forces EnableAutoReconnect to
        /// false. Turning it off leaves EnableAutoReconnect as it is, so auto-reconnect does not
        /// come back on by itself.
        /// </summary>
        [XmlSetting]
        public virtual bool LifenessCheckEnabled
        {
            get { return _lifenessCheckEnabled; }
            set
            {
                if (value != _lifenessCheckEnabled)
                {
                    _lifenessCheckEnabled = value;
                    RaisePropertyChanged(nameof(LifenessCheckEnabled));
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
        public virtual bool BlockClose { get; set; }
        [XmlSetting]
        public virtual bool Fullscreen { get; set; }

        /// <summary>
        /// Marked optional, unlike the other settings in this class.
        /// </summary>
        [XmlSetting(XmlSettingsOptions.Optional, "")]
        public virtual string DisplayScreenDeviceName { get; set; }
        [XmlSetting]
        public virtual RdpColorDepthEnum ColorDepth { get; set; }
        [XmlSetting]
        public virtual bool EnableSmartSizing { get; set; }
        [XmlSetting]
        public virtual bool DisplayConnectionBar { get; set; }
        [XmlSetting]
        public virtual bool DoubleClickDetect { get; set; }
        [XmlSetting]
        public virtual int DesktopWidth { get; set; }
        [XmlSetting]
        public virtual int DesktopHeight { get; set; }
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
        public virtual RdpAudioRedirectionEnum AudioRedirection { get; set; }

        [XmlSetting]
        public virtual bool AudioCaptureRedirection { get; set; }

        /// <summary>
        /// Load is called only after the base constructor has received the profile and device.
        /// </summary>
        public EditRdpProfileViewModel51(ProfileItem profile, XmlRMDevice device)
            : base(profile, device)
        {
            Load();
        }

        /// <summary>
        /// Starts from the base validation text for the column and replaces it only for RemotePort
        /// when the port is below 1. For example, 0 or -5 yields the port error message, while 3389
        /// keeps whatever the base returned. The column name comparison is exact and
        /// case-sensitive.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                var result = base[columnName];
                if (columnName == "RemotePort" && RemotePort < 1)
                    result = Strings.PortMustBePositiveInteger_ErrorMessage;
                return result;
            }
        }
    }
}
