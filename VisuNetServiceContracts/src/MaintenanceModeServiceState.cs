using System.Runtime.Serialization;

namespace VisuNetServiceContracts
{
    /// <summary>
    /// Enumeration of different states while entering the maintenance mode.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VisuNetCC4.Shared.DataTypes")]
    public enum MaintenanceModeServiceState
    {
        /// <summary>
        /// Everthing is normal
        /// </summary>
        [EnumMember]
        Normal,

        /// <summary>
        /// Now entering maintenance mode
        /// </summary>
        [EnumMember]
        EnteringMaintenanceMode,

        /// <summary>
        /// In maintenance mode
        /// </summary>
        [EnumMember]
        MaintenanceMode
    }
}
