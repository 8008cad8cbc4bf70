/*
 * One data contract carries the whole terminal snapshot: identity and version strings, user and
 * language, nested settings contracts, network adapter and profile arrays, displays and licence
 * keys. It also holds app, app-type and auto-connect lists, plus tunnel, dialog filter and theme
 * data. DataContractSerializer skips constructors, so a member a peer does not send arrives as
 * null, false or 0.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VisuNetServiceContracts.DataContracts;

namespace VisuNetServiceContracts
{
    /// <summary>
    /// Settings and state of one terminal, read with GetLanroLinInformationAsync and written back
    /// with SetLanroLinInformationAsync. Members are matched by name on the wire, so renaming one
    /// breaks older peers.
    /// </summary>
    [DataContract()]
    public class LanroLinInformation : IExtensibleDataObject
    {
        [DataMember()]
        public string ComputerName { get; set; }

        [DataMember()]
        public string ComputerDescription { get; set; }

        [DataMember()]
        public string SerialNumber { get; set; }

        [DataMember()]
        public string ShellVersion { get; set; }

        [DataMember()]
        public string ImageVersion { get; set; }

        [DataMember()]
        public int CurrentUser { get; set; }

        [DataMember()]
        public string[] AvailableLanguages { get; set; }


        [DataMember()]
        public string CurrentLanguage { get; set; }

        [DataMember()]
        public GlobalSettingsDataContract GlobalSettings { get; set; }


        [DataMember()]
        public ProxySettingsDataContract ProxySettings { get; set; }

        [DataMember()]
        public MouseSettingsDataContracts MouseSettings { get; set; }


        [DataMember()]
        public KeyboardSettingsDataContract KeyboardSettings { get; set; }


        [DataMember()]
        public VisunetCCSettingsDataContract VisunetCCSettings { get; set; }


        /// <summary>
        /// Arrays and lists serialize to the same collection form, so either side may use the other
        /// type for such a member.
        /// </summary>
        [DataMember()]
        public NetworkAdapterInformation[] NetworkAdapterInfo { get; set; }

        [DataMember()]
        public ProfileInformation[] ProfilesInfo { get; set; }

        [DataMember()]
        public bool DesktopSharingEnabled { get; set; }

        [DataMember()]
        public int DesktopSharingScreen { get; set; }

        [DataMember()]
        public List<Display> AvailableDisplays { get; set; }

        [DataMember()]
        public string[] LicenseKeys { get; set; }

        [DataMember()]
        public SecuritySettingsDataContract SecuritySettings { get; set; }


        /// <summary>
        /// Obsolete only warns at compile time; the member is still written in every message.
        /// </summary>
        [Obsolete("Obsolete in  with Protocol Revision 1.2")]
        [DataMember()]
        public string PrimaryDnsSuffix { get; set; }

        [DataMember()]
        [Obsolete("Obsolete in  with Protocol Revision 1.2")]
        public List<KeyValuePair<ProfileInformation, LicenseInfoEnum>> AvailableProfileTypes { get; set; }

        /// <summary>
        /// This list sits beside the obsolete one above, and both remain in the contract, so a peer
        /// that reads either member still finds it.
        /// </summary>
        [DataMember()]
        public List<ProfileTypeInformation> AvailableProfileTypes2 { get; set; }

        [DataMember()]
        public List<AutoConnectInformation> AutoConnectionInformation { get; set; }

        [DataMember()]
        public List<AppInformation> AppsInformation { get; set; }

        [DataMember()]
        public List<AppTemplate> AvailableAppTypes { get; set; }

        [DataMember()]
        public DialogFilterInformation DialogFilterInformation { get; set; }

        [DataMember()]
        public SecureTunnelServerDataContract SecureTunnelServerInformation { get; set; }

        [DataMember()]
        public string DesktopSharingPassword { get; set; }

        [DataMember()]
        public string ImageDescription { get; set; }

        [DataMember()]
        public ThemeDataContract Theme { get; set; }

        /// <summary>
        /// Holds members a newer peer sent that this class lacks. Reading, changing and writing
        /// back the object passes them on unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }
}
