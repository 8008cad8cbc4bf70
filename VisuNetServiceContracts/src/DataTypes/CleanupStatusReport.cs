/*
 * Result of GetCleanupStatus: the cleanup state, a success flag, error text and a percentage.
 */
using System.Runtime.Serialization;

namespace VisuNetServiceContracts.DataTypes
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VisuNetCC4.Shared.DataTypes")]
    public class CleanupStatusReport
    {
        [DataMember]
        public CleanupStatusOnlineDataEnum CurrentCleanupStatus { get; set; }

        /// <summary>
        /// These initializers run only when code constructs a report. DataContractSerializer skips
        /// constructors, so a received report that lacks the member gets false, and ErrorMessage
        /// gets null.
        /// </summary>
        [DataMember]
        public bool IsSuccess { get; set; } = true;

        [DataMember]
        public string ErrorMessage { get; set; } = string.Empty;

        [DataMember]
        public int Percentage { get; set; }
    }
}
