/*
 * View model for version 12 of the DRDC profile dialog. It holds XmlSetting-tagged connection
 * settings like version 10, plus port, network, performance, redirection, audio and authentication
 * options. The constructor first attaches a PropertyChanged handler and then calls the base Load.
 * Whenever a PropertyChanged event names NetworkConnectionType, the handler sets six
 * visual-experience flags and EnablePerformanceFlags to a fixed preset for that type. Any values
 * the user gave those flags are replaced on each such change.
 */
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.ProfileDialogs.DRDC.v12.Enum;
using VisuNetCC4.Resources.LanroLin5.DRDC;
using VisuNetCC4.Models;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.ProfileDialogs.DRDC.v12
{
    public class EditDrdcProfileViewModel12 : EditProfileBaseViewModel
    {
        [XmlSetting]
        public virtual string RemoteServer { get; set; }

        [XmlSetting]
        public virtual int RemotePort { get; set; }

        [XmlSetting]
        public virtual string UserName { get; set; }

        [XmlSetting(XmlSettingsOptions.Encrypted)]
        public virtual string UserPassword { get; set; }

        /// <summary>
        /// Like EnablePerformanceFlags, this carries no XmlSetting attribute.
        /// </summary>
        public virtual bool UserPasswordChanged { get; set; }

        /// <summary>
        /// Set performance flags (desktop background, etc)
        /// </summary>
        public virtual bool EnablePerformanceFlags { get; set; }

        /// <summary>
        /// Each value chosen here selects a preset in UpdateNetworkConnectionTypeInformation. The
        /// six boolean flags that follow are the ones that preset overwrites.
        /// </summary>
        [XmlSetting]
        public virtual DrdcNetworkConnectionTypeEnum NetworkConnectionType { get; set; }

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
        public virtual bool EnableCompression { get; set; }

        [XmlSetting]
        public virtual bool LifenessCheckEnabled { get; set; }

        [XmlSetting]
        public virtual bool EnableAutoReconnect { get; set; }

        [XmlSetting]
        public virtual int MaxReconnectAttempts { get; set; }

        [XmlSetting]
        public virtual bool ConnectToAdministerServer { get; set; }

        [XmlSetting]
        public virtual bool BlockClose { get; set; }

        [XmlSetting(XmlSettingsOptions.Optional, "")]
        public virtual string DisplayScreenDeviceName { get; set; }

        [XmlSetting]
        public virtual DrdcColorDepthEnum ColorDepth { get; set; }

        [XmlSetting]
        public virtual bool EnableSmartSizing { get; set; }

        [XmlSetting]
        public virtual bool DisplayConnectionBar { get; set; }

        [XmlSetting]
        public virtual bool EnableMultiMonitor { get; set; }

        [XmlSetting]
        public virtual DrdcApplyWindowsKeyCombinationsEnum ApplyWindowsKeyCombinations { get; set; }

        [XmlSetting]
        public virtual DrdcAudioModeEnum AudioMode { get; set; }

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
        public virtual DrdcAuthenticationLevelEnum AuthenticationLevel { get; set; }

        [XmlSetting]
        public virtual bool EnableCredSspSupport { get; set; }

        [XmlSetting(XmlSettingsOptions.Optional)]
        public virtual bool Fullscreen { get; set; }

        [XmlSetting]
        public virtual int DesktopWidth { get; set; }

        [XmlSetting]
        public virtual int DesktopHeight { get; set; }


        public EditDrdcProfileViewModel12(ProfileItem profile, XmlRMDevice device)
            : base(profile, device)
		{
            // The handler is attached before Load. If Load's assignment of NetworkConnectionType
            // raises PropertyChanged, the preset for the loaded type replaces the six flag values
            // read with it; with the calls swapped, the loaded flags would stay as stored.
            ConfigurePropertyChanged();
            Load();
        }

        /// <summary>
        /// Subscribes a single lambda to PropertyChanged. It reacts to NetworkConnectionType and
        /// ignores events for every other property.
        /// </summary>
        private void ConfigurePropertyChanged()
        {
            PropertyChanged += (s, e) =>
            {
                // The nameof comparison keeps this check tied to the property across renames. The
                // flag assignments made by the update raise events under other names, so they do
                // not re-enter this branch.
                if (e.PropertyName == nameof(NetworkConnectionType))
                    UpdateNetworkConnectionTypeInformation();
            };
        }

        /// <summary>
        /// Maps the current connection type to a fixed preset: the slower the link, the fewer of
        /// the six experience flags stay on. Modem keeps none, LowSpeedBroadband one, Satellite and
        /// HighSpeedBroadband two, and WAN, LAN and AutoDetect all six. EnablePerformanceFlags is
        /// set true for every named type except AutoDetect.
        /// </summary>
        private void UpdateNetworkConnectionTypeInformation()
        {
            // A value that matches no case leaves all seven properties unchanged. An example is 0,
            // which is the enum's default and has no member.
            switch (NetworkConnectionType)
            {
                // Modem turns all six experience flags off.
                case DrdcNetworkConnectionTypeEnum.Modem:
                    DesktopBackgroundEnabled = false;
                    FontSmoothingEnabled = false;
                    DesktopCompositionEnabled = false;
                    ShowWindowContentsWhileDraggingEnabled = false;
                    MenuAndWindowAnimationEnabled = false;
                    VisualStylesEnabled = false;
                    EnablePerformanceFlags = true;
                    break;
                // This preset differs from Modem only in keeping VisualStylesEnabled on.
                case DrdcNetworkConnectionTypeEnum.LowSpeedBroadband:
                    DesktopBackgroundEnabled = false;
                    FontSmoothingEnabled = false;
                    DesktopCompositionEnabled = false;
                    ShowWindowContentsWhileDraggingEnabled = false;
                    MenuAndWindowAnimationEnabled = false;
                    VisualStylesEnabled = true;
                    EnablePerformanceFlags = true;
                    break;
                // Satellite falls through to HighSpeedBroadband and shares its preset: visual
                // styles and desktop composition on, the other four off.
                case DrdcNetworkConnectionTypeEnum.Satellite:
                case DrdcNetworkConnectionTypeEnum.HighSpeedBroadband:
                    DesktopBackgroundEnabled = false;
                    FontSmoothingEnabled = false;
                    DesktopCompositionEnabled = true;
                    ShowWindowContentsWhileDraggingEnabled = false;
                    MenuAndWindowAnimationEnabled = false;
                    VisualStylesEnabled = true;
                    EnablePerformanceFlags = true;
                    break;
                // WAN falls through to LAN, and the two share one preset with all six flags on.
                case DrdcNetworkConnectionTypeEnum.WAN:
                case DrdcNetworkConnectionTypeEnum.LAN:
                    DesktopBackgroundEnabled = true;
                    FontSmoothingEnabled = true;
                    DesktopCompositionEnabled = true;
                    ShowWindowContentsWhileDraggingEnabled = true;
                    MenuAndWindowAnimationEnabled = true;
                    VisualStylesEnabled = true;
                    EnablePerformanceFlags = true;
                    break;
                // AutoDetect turns on the same six flags as WAN and LAN. It is the only preset
                // that sets EnablePerformanceFlags to false.
                case DrdcNetworkConnectionTypeEnum.AutoDetect:
                    DesktopBackgroundEnabled = true;
                    FontSmoothingEnabled = true;
                    DesktopCompositionEnabled = true;
                    ShowWindowContentsWhileDraggingEnabled = true;
                    MenuAndWindowAnimationEnabled = true;
                    VisualStylesEnabled = true;
                    EnablePerformanceFlags = false;
                    break;
            }
        }

    }
}
