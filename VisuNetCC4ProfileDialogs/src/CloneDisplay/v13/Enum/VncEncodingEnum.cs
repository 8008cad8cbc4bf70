using System.ComponentModel;
using VisuNetCC4.Resources;
using VisuNetCC4.Resources.LanroLin5.VNCClient;
using VisuNetCC4.Shared.Localization;

namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum
{
    /// <summary>
    /// Encoding.
    /// which encoding to use
    /// Valid types: RRE, Hextile, RAW, ZLIB, ZRLE.
    /// </summary>
    [TypeConverter(typeof(VncEncodingEnumConverter))]
    public enum VncEncodingEnum
    {
        /// <summary>
        /// Hextile.
        /// </summary>
        Hextile,

        /// <summary>
        /// RAW.
        /// </summary>
        RAW,

        /// <summary>
        /// RRE.
        /// </summary>
        RRE,

        /// <summary>
        /// ZLIB.
        /// </summary>
        ZLIB,

        /// <summary>
        /// ZRLE.
        /// </summary>
        ZRLE,
    }

    /// <summary>
    /// Localizes the display names under the "VNCEncoding" prefix. The member order sets the
    /// values, with Hextile as 0.
    /// </summary>
    internal class VncEncodingEnumConverter : EnumLocalizerTypeConverterBase<VncEncodingEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager
        {
            get { return VisuNetCC4.Resources.LanroLin5.VNCClient.Enums.ResourceManager; }
        }

        protected override string Prefix
        {
            get { return "VNCEncoding"; }
        }

    }

}
