using System.ComponentModel;
using VisuNetCC4.Resources;
using VisuNetCC4.Resources.LanroLin5.VNCClient;
using VisuNetCC4.Shared.Localization;

namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v51.Enum
{
    /// <summary>
    /// ColorDepth.
    /// the color-depth in reduced color-depth mode
    /// Valid types: MSB1, MSB2, MSB3, MSB4, MSB5, MSB6, MSB7, MSB8.
    /// </summary>
    [TypeConverter(typeof(VncColorDepthEnumConverter))]
    public enum VncColorDepthEnum
    {
        /// <summary>
        /// Automatic.
        /// </summary>
        Automatic,

        /// <summary>
        /// MSB1.
        /// </summary>
        MSB1,

        /// <summary>
        /// MSB2
        /// </summary>
        MSB2,

        /// <summary>
        /// MSB3.
        /// </summary>
        MSB3,

        /// <summary>
        /// MSB4.
        /// </summary>
        MSB4,

        /// <summary>
        /// MSB5.
        /// </summary>
        MSB5,

        /// <summary>
        /// MSB6.
        /// </summary>
        MSB6,

        /// <summary>
        /// MSB7
        /// </summary>
        MSB7,

        /// <summary>
        /// MSB8
        /// </summary>
        MSB8,
    }

    /// <summary>
    /// Localizes the enum's display names from the shared VNC client enum resources, using the
    /// "ColorDepth" key prefix.
    /// </summary>
    internal class VncColorDepthEnumConverter : EnumLocalizerTypeConverterBase<VncColorDepthEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager
        {
            get { return VisuNetCC4.Resources.LanroLin5.VNCClient.Enums.ResourceManager; }
        }

        protected override string Prefix
        {
            get { return "ColorDepth"; }
        }

    }

}
