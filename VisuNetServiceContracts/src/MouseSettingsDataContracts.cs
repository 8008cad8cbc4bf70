/*
 * Mouse settings sent over WCF: cursor speed, double-click time, and switches for button swap,
 * vanish, sonar and an obsolete USB option.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract]
    public class MouseSettingsDataContracts : IExtensibleDataObject
    {
        [DataMember]
        public int CursorSpeed { get; set; }
        
        [DataMember]
        public int DoubleClickTime { get; set; }
        
        [DataMember]
        public bool IsSwapRightLeftButtonsEnabled { get; set; }

        [DataMember]
        public bool IsVanishEnabled { get; set; }

        [DataMember]
        public bool IsSonarEnabled { get; set; }

        /// <summary>
        /// Still a data member, so it stays on the wire. Obsolete only warns at compile time where
        /// it is used.
        /// </summary>
        [DataMember]
        [Obsolete("Obsolete since Shell Version 5.0 and Protocol Revision 2.0")]
        public bool IsUsbEnhancementEnabled { get; set; }
        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
