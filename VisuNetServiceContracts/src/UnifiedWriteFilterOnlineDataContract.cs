/*
 * Write filter state sent over WCF with an empty namespace. It covers whether the filter is
 * installed, whether it is enabled now and for the next session, warning and critical thresholds,
 * size, available space and consumption.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract(Namespace = "")]
    public class UnifiedWriteFilterOnlineDataContract : IExtensibleDataObject
    {
        /// <summary>
        /// Used when code sets the properties one at a time. DataContractSerializer does not call
        /// it when deserializing.
        /// </summary>
        public UnifiedWriteFilterOnlineDataContract()
        {
        }

        /// <summary>
        /// Copies each argument into the property of the same name. Nothing checks that the
        /// thresholds or consumption fit within size.
        /// </summary>
        public UnifiedWriteFilterOnlineDataContract(bool isInstalled, bool isEnabledCurrentSession, bool isEnabledNextSession, uint warningThreshold, uint criticalThreshold, uint size, uint availableSpace, uint consumption)
        {
            IsInstalled = isInstalled;
            IsEnabledCurrentSession = isEnabledCurrentSession;
            IsEnabledNextSession = isEnabledNextSession;
            WarningThreshold = warningThreshold;
            CriticalThreshold = criticalThreshold;
            Size = size;
            AvailableSpace = availableSpace;
            Consumption = consumption;
        }

        [DataMember]
        public bool IsInstalled { get; set; }

        [DataMember]
        public bool IsEnabledCurrentSession { get; set; }

        [DataMember]
        public bool IsEnabledNextSession { get; set; }

        /// <summary>
        /// These and the size values are uint, so none can be negative. This contract fixes no unit
        /// for them.
        /// </summary>
        [DataMember]
        public uint WarningThreshold { get; set; }

        [DataMember]
        public uint CriticalThreshold { get; set; }

        [DataMember]
        public uint Size { get; set; }

        [DataMember]
        public uint AvailableSpace { get; set; }

        [DataMember]
        public uint Consumption { get; set; }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
