/*
 * Data contract for one auto-connect entry: a UUID with an enable flag and countdown, a backup
 * UUID with its own flag and countdown, and a retry count and countdown. All counters are uint.
 */
using System.Runtime.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract()]
    public class AutoConnectInformation : IExtensibleDataObject
    {
        [DataMember()]
        public string UUID { get; set; }

        [DataMember()]
        public bool AutoConnectEnabled { get; set; }

        [DataMember()]
        public uint AutoConnectCountDown { get; set; }

        [DataMember()]
        public string BackupConnectionUUID { get; set; }

        [DataMember()]
        public bool BackupConnectionEnabled { get; set; }

        [DataMember()]
        public uint BackupConnectionCountdown { get; set; }

        [DataMember()]
        public uint RetryCount { get; set; }

        [DataMember()]
        public uint RetryCountdown { get; set; }

        /// <summary>
        /// Holds members a newer peer sent that this class lacks, and writes them back on the next
        /// send.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }
}
