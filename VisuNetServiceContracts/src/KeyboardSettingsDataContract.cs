/*
 * Keyboard settings sent over WCF: the available and current input languages, plus the repeat
 * delay, repeat rate and cursor blink values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract]
    public class KeyboardSettingsDataContract : IExtensibleDataObject
    {
        /// <summary>
        /// Has no initializer, so it is null after deserialization if the sender omits it.
        /// </summary>
        [DataMember]
        public List<string> AvailableInputLanguages { get; set; }

        [DataMember]
        public string CurrentInputLanguage { get; set; }

        [DataMember]
        public int RepeatDelay { get; set; }

        [DataMember]
        public int RepeatRate { get; set; }

        [DataMember]
        public int CursorBlinkRate { get; set; }

        [DataMember]
        public bool EnableCursorBlink { get; set; }


        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
