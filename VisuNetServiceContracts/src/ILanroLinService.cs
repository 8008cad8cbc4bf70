/*
 * Shared enums for the maintenance contract. They cover reasons for a failed maintenance-mode
 * entry, the user for SetPasswordAsync, and the restart mode for SetLanroLinInformationAsync.
 */
using System.Runtime.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract]
    public enum EnterMaintenanceModeFailedReasonCode
    {
        [EnumMember]
        OperatorOverrode,
        [EnumMember]
        IncorrectPassword,
        [EnumMember]
        AlreadyInMaintenanceMode
    }

    [DataContract()]
    public enum UserEnum
    {
        /// <summary>
        /// Browsable(false) hides Observer from property grids and designers, but it stays a
        /// contract member on the wire.
        /// </summary>
        [EnumMember()]
        [System.ComponentModel.Browsable(false)]
        Observer,
        [EnumMember()]
        Operator,
        [EnumMember()]
        Engineer,
        [EnumMember()]
        Administrator
    }

    [DataContract()]
    public enum RequiredRestartMode
    {
        [EnumMember()]
        NoRestartRequired,
        [EnumMember()]
        ServiceRestartRequired,
        [EnumMember()]
        ShellRestartRequired,
        [EnumMember()]
        DeviceRestartRequired
    }
}
