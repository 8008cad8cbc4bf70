using System.ComponentModel;
using VisuNetCC4.Resources;
using VisuNetCC4.Resources.LanroLin5.VNCClient;
using VisuNetCC4.Shared.Localization;

namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v51.Enum
{
    /// <summary>
    /// ScreenStretchRenderingQuality.
    /// the quality of the screen stretch rendering mode
    /// Valid Types: Low / High.
    /// </summary>
    [TypeConverter(typeof(VncScreenStretchRenderingQualityEnumConverter))]
    public enum VncScreenStretchRenderingQualityEnum
    {
        /// <summary>
        /// High.
        /// </summary>
        High,

        /// <summary>
        /// Low.
        /// </summary>
        Low,
    }

    /// <summary>
    /// Localizes the display names under the "ScreenStretchRenderingQuality" prefix. High is value
    /// 0 and so is the default.
    /// </summary>
    internal class VncScreenStretchRenderingQualityEnumConverter : EnumLocalizerTypeConverterBase<VncScreenStretchRenderingQualityEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager
        {
            get { return VisuNetCC4.Resources.LanroLin5.VNCClient.Enums.ResourceManager; }
        }

        protected override string Prefix
        {
            get { return "ScreenStretchRenderingQuality"; }
        }

    }

}
