/*
 * Defines the allowed range and default of each connection setting, plus a data contract carrying
 * the five values. Reset is the only code here that applies the defaults. A new object, or a
 * deserialized one that lacks a member, holds 0 there, which is below every minimum (1, 1, 60, 1,
 * 5).
 */
using System.Runtime.Serialization;

namespace VisuNetServiceContracts {

    /// <summary>
    /// Limits for VisunetCCSettingsDataContract; nothing here enforces them, so callers
    /// must clamp values. For the send, MEX and clock-skew settings the default equals the maximum.
    /// </summary>
    public static class VisunetCCDefaults {
        public const int OPEN_CLOSE_TIMEOUT_MIN = 1;
        public const int OPEN_CLOSE_TIMEOUT_DEFAULT = 10;
        public const int OPEN_CLOSE_TIMEOUT_MAX = 60;

        public const int TCP_SEND_TIMEOUT_MIN = 1;
        public const int TCP_SEND_TIMEOUT_DEFAULT = 300;
        public const int TCP_SEND_TIMEOUT_MAX = 300;

        /// <summary>
        /// The receive timeout alone has a minimum above 5: its range is 60 to 900, with a default
        /// of 600.
        /// </summary>
        public const int TCP_RECEIVE_TIMEOUT_MIN = 60;
        public const int TCP_RECEIVE_TIMEOUT_DEFAULT = 600;
        public const int TCP_RECEIVE_TIMEOUT_MAX = 900;

        public const int MEX_SEND_RECEIVE_TIMEOUT_MIN = 1;
        public const int MEX_SEND_RECEIVE_TIMEOUT_DEFAULT = 60;
        public const int MEX_SEND_RECEIVE_TIMEOUT_MAX = 60;

        /// <summary>
        /// These limits apply to MaxClockSkewMinutes, so the range is 5 to 1440 minutes, which is
        /// 24 hours.
        /// </summary>
        public const int MAX_CLOCK_SKEW_MIN = 5;
        public const int MAX_CLOCK_SKEW_DEFAULT = 1440;
        public const int MAX_CLOCK_SKEW_MAX = 1440;

    }

    [DataContract()]
    public class VisunetCCSettingsDataContract : IExtensibleDataObject
    {
        [DataMember()]
        public int OpenCloseTimeout { get; set; }
        [DataMember()]
        public int TcpSendTimeout { get; set; }
        [DataMember()]
        public int TcpReceiveTimeout { get; set; }
        [DataMember()]
        public int MexSendReceiveTimeout { get; set; }
        [DataMember()]
        public int MaxClockSkewMinutes { get; set; }

        /// <summary>
        /// Sets every setting to its default from VisunetCCDefaults.
        /// </summary>
        public void Reset()
        {
            // Example: after Reset the five values read 10, 300, 600, 60 and 1440, each within its
            // MIN..MAX pair.
            OpenCloseTimeout = VisunetCCDefaults.OPEN_CLOSE_TIMEOUT_DEFAULT;
            TcpSendTimeout = VisunetCCDefaults.TCP_SEND_TIMEOUT_DEFAULT;
            TcpReceiveTimeout = VisunetCCDefaults.TCP_RECEIVE_TIMEOUT_DEFAULT;
            MexSendReceiveTimeout = VisunetCCDefaults.MEX_SEND_RECEIVE_TIMEOUT_DEFAULT;
            MaxClockSkewMinutes = VisunetCCDefaults.MAX_CLOCK_SKEW_DEFAULT;
        }


        [System.Xml.Serialization.XmlIgnore]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }
}
