/*
 * Data contract that GetOpenWindowsAsync returns in an array and CloseWindowAsync takes.
 * IExtensibleDataObject keeps members it doesn't define through a round trip.
 */
using System;
using System.Runtime.Serialization;

namespace VisuNetServiceContracts
{
    [DataContract()]
    public class WindowInformation : IExtensibleDataObject
    {
        string Title { get; set; }
        IntPtr Handle { get; set; }

        bool IsProfile { get; set; }
        string ProfileType { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }
}
