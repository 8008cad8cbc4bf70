/*
 * Gathers a device's live state into one WCF data contract: identity and versions, current user, a
 * screenshot, per-adapter network status, profile states, local input, desktop sharing,
 * maintenance, write filter, secure tunnel, performance, cleanup, OS and display data. Several
 * members are nested contracts, such as NetworkAdapterOnlineData, ProfileStateDataContract,
 * OsInformation and UnifiedWriteFilterOnlineDataContract.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using VisuNetServiceContracts.DataContracts;
using VisuNetServiceContracts.DataTypes;

namespace VisuNetServiceContracts
{
    /// <summary>
    /// No Namespace is given, so the wire namespace derives from the CLR namespace, unlike the
    /// contracts here that set an empty one.
    /// </summary>
    [DataContract]
    public class DeviceOnlineData : IExtensibleDataObject
    {
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string ShellVersion { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public UserEnum CurrentUser { get; set; }

        /// <summary>
        /// Raw bytes with no format fixed by this contract.
        /// </summary>
        [DataMember]
        public byte[] Screenshot { get; set; }

        [DataMember]
        public NetworkAdapterOnlineData[] NetworkAdaptersOnlineData { get; set; }

        [DataMember]
        public ProfileStateDataContract[] ProfileStates { get; set; }

        /// <summary>
        /// As a struct it is never null. If a message leaves it out, all three flags stay false.
        /// </summary>
        [DataMember]
        public LocalInputState LocalInputState { get; set; }

        [DataMember]
        public bool DesktopSharingEnabled { get; set; }

        /// <summary>
        /// Sent as a byte array rather than a string.
        /// </summary>
        [DataMember]
        public byte[] DesktopSharingPassword { get; set; }

        [DataMember]
        public MaintenanceModeServiceState MaintenanceModeState { get; set; }

        [DataMember]
        public string[] LicenseKeys { get; set; }

        [DataMember]
        public UnifiedWriteFilterOnlineDataContract UnifiedWriteFilterOnlineData { get; set; }

        [DataMember]
        public string ImageVersion { get; set; }

        [DataMember]
        public string FactoryResetVersion { get; set; }

        [DataMember]
        public bool SecureTunnelServiceEnabled { get; set; }

        [DataMember]
        public int SecureTunnelRemotePort { get; set; }

        [DataMember]
        public string ImageDescription { get; set; }

        [DataMember]
        public PerformanceDataContract PerformanceData { get; set; }

        [DataMember]
        public CleanupStatusOnlineDataEnum CleanupStatus { get; set; }

        [DataMember]
        public OsInformation OsInformation { get; set; }

        [DataMember]
        public DisplayDataContract DisplayData { get; set; }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
