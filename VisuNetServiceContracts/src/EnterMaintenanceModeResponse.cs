/*
 * Result of a request to enter maintenance mode: a success flag plus a reason code that means
 * something only when WasSuccessful is false. Static properties build the four known outcomes.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract]
    public class EnterMaintenanceModeResponse : IExtensibleDataObject
    {
        [DataMember]
        public bool WasSuccessful { get; set; }

        [DataMember]
        public EnterMaintenanceModeFailedReasonCode ReasonCode { get; set; }

        /// <summary>
        /// Each read builds a new instance, so a caller can change it without affecting others.
        /// Here ReasonCode stays at the enum's default value.
        /// </summary>
        public static EnterMaintenanceModeResponse Successful
        {
            get { return new EnterMaintenanceModeResponse { WasSuccessful = true }; }
        }

        public static EnterMaintenanceModeResponse FailedBecauseAlreadyInMaintenanceMode
        {
            get { return new EnterMaintenanceModeResponse { WasSuccessful = false, ReasonCode = EnterMaintenanceModeFailedReasonCode.AlreadyInMaintenanceMode }; }
        }

        public static EnterMaintenanceModeResponse FailedBecauseIncorrectPassword
        {
            get { return new EnterMaintenanceModeResponse { WasSuccessful = false, ReasonCode = EnterMaintenanceModeFailedReasonCode.IncorrectPassword }; }
        }

        /// <summary>
        /// Same pattern as the two failures above, with the operator-override reason code.
        /// </summary>
        public static EnterMaintenanceModeResponse FailedBecauseOperatorOverrode
        {
            get { return new EnterMaintenanceModeResponse() { WasSuccessful = false, ReasonCode = EnterMaintenanceModeFailedReasonCode.OperatorOverrode }; }
        }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
