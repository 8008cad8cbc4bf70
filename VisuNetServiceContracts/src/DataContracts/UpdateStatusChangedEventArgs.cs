/*
 * Event arguments for an update status change that can also travel over WCF. They carry a message,
 * whether it is an error and whether closing is allowed.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts.DataContracts
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VisuNetCC4.Shared.DataTypes")]
    public class UpdateStatusChangedEventArgs : EventArgs, IExtensibleDataObject
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public bool IsError { get; set; }

        [DataMember]
        public bool EnableClose { get; set; }

        /// <summary>
        /// Holds unknown members from newer peers so they are sent back unchanged.
        /// </summary>
        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
