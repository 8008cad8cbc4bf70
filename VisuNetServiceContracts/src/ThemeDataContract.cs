/*
 * Theme settings sent over WCF: the selected wallpaper and logo, each with its list of available
 * choices. Nothing here checks that a selection appears in its list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract]
    public class ThemeDataContract : IExtensibleDataObject
    {
        [DataMember]
        public string SelectedWallpaper { get; set; }

        [DataMember]
        public List<string> AvailableWallpapers { get; set; }

        [DataMember]
        public string SelectedLogo { get; set; }

        [DataMember]
        public List<string> AvailableLogos { get; set; }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
