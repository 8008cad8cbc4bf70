/*
 * Holds the editable settings of an RDP connection profile for the v12 dialog as auto-properties
 * marked XmlSetting, including BlockClose and DoubleClickDetect. The XmlSettingsOptions alias
 * selects the Common enum for the attribute arguments. Setting NetworkConnectionType applies a
 * preset to six visual flags and EnablePerformanceFlags, and enabling the lifeness check clears
 * EnableAutoReconnect. The constructor calls Load after the base is built, and the indexer rejects
 * ports below 1.
 */
using System.ComponentModel.DataAnnotations;
using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.ProfileDialogs.RDP.v12.Enum;
using VisuNetCC4.ProfileDialogs.Properties;
using VisuNetCC4.Views.RMDevices.DataTypes;
using XmlSettingsOptions = VisuNetCC4.ProfileDialogs.Common.XmlSettingsOptions;

namespace VisuNetCC4.ProfileDialogs.RDP.v12
{
    public class EditRdpProfileViewModel12 : EditProfileBaseViewModel
    {
        /// <summary>
        /// Backing field for NetworkConnectionType, written at the end of its setter, once the
        /// preset flags are in place.
        /// </summary>
        private RdpNetworkConnectionTypeEnum _networkConnectionType;
        /// <summary>
        /// Backing field for LifenessCheckEnabled, used to ignore assignments that do not change
        /// the value.
        /// </summary>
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
        /// Neither UserPasswordChanged nor EnablePerformanceFlags has an XmlSetting attribute; the
        /// only code here that assigns EnablePerformanceFlags is the NetworkConnectionType setter.
        /// </summary>
        public virtual bool UserPasswordChanged { get; set; }

        public virtual bool EnablePerformanceFlags { get; set; }

        /// <summary>
        /// Because the setter overwrites the six visual flags, a flag set after this property
        /// survives, while one set before it is replaced by the preset.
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
                // Modem clears all six flags, LowSpeedBroadband keeps visual styles only,
                // Satellite and HighSpeedBroadband also keep desktop composition, and WAN and LAN
                // set all six, each turning EnablePerformanceFlags on. An unlisted value changes
                // no flags but is still stored.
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
                    // AutoDetect sets all six flags like WAN and LAN but clears
                    // EnablePerformanceFlags, the only preset that does.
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

                // Assigned and announced only after the switch, so listeners see the preset
                // already applied; the individual flags raise no change notification from this
                // class.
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
                // Assigning the current value again is a no-op: nothing is stored or announced,
                // and EnableAutoReconnect is not touched.
                if (value != _lifenessCheckEnabled)
                {
                    _lifenessCheckEnabled = value;
                    RaisePropertyChanged(nameof(LifenessCheckEnabled));

                    //if we enable lifeness check, the auto reconnect must be disabled!
                    if (value)
                    {
                        // Only the switch to true is handled; switching the check off leaves
                        // EnableAutoReconnect unchanged, and no notification is raised for it.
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

        public EditRdpProfileViewModel12(ProfileItem profile, XmlRMDevice device)
            : base(profile, device)
        {
            // Load is called after the base constructor has taken the profile and device, so the
            // setters, including the NetworkConnectionType preset, run during construction.
            Load();
        }

        /// <summary>
        /// Keeps the base result for every column except RemotePort below 1, which gets the port
        /// error text instead. For example, RemotePort 0 gives the error, while RemotePort 1 or
        /// 3389 returns the base result unchanged.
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
