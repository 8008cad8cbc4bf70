/*
 * Data contract with the main display's width, height and DPI. It has no extension data, so it
 * drops members it doesn't know.
 */
using System.Runtime.Serialization;

namespace VisuNetServiceContracts.DataContracts
{
    [DataContract()]
    public class DisplayDataContract
    {
        [DataMember()]
        public int MainDisplayWidth { get; set; }

        [DataMember()]
        public int MainDisplayHeight { get; set; }

        [DataMember()]
        public double MainDisplayDPI { get; set; }
    }
}
