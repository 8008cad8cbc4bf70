using System.ComponentModel;
using VisuNetCC4.Resources;
using VisuNetCC4.Resources.LanroLin5.VNCClient;
using VisuNetCC4.Shared.Localization;


namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v51.Enum
{
    /// <summary>
    /// StretchMode.
    /// What screen stretch-mode should be used?
    /// Valid types : Off, Live, ScrollBars, Actual, Keep_Aspect_Ratio, Keep_Aspect_Ratio_Scroll_Bars.
    /// </summary>
    [TypeConverter(typeof(VncScreenStretchModeEnumConverter))]
    public enum VncScreenStretchModeEnum
    {
        ///<summary>
        ///Actual.
        ///</summary>
        Actual = 2,

        ///<summary>
        ///Keep_Aspect_Ratio.
        ///</summary>
        Keep_Aspect_Ratio = 3,

        ///<summary>
        ///Keep_Aspect_Ratio_Scroll_Bars.
        ///</summary>
        Keep_Aspect_Ratio_Scroll_Bars = 5,

        ///<summary>
        ///Live
        ///</summary>
        Live = 0,

        ///<summary>
        ///Off.
        ///</summary>
        Off = 6,

        ///<summary>
        ///ScrollBars
        ///</summary>
        ScrollBars = 1,

        ///<summary>
        ///ScrollBars &amp; Actual.
        ///</summary>
        ScrollBars_Actual = 4,
    }

    /// <summary>
    /// Localizes the display names under the "ScreenStretchMode" prefix.
    /// </summary>
    internal class VncScreenStretchModeEnumConverter : EnumLocalizerTypeConverterBase<VncScreenStretchModeEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager
        {
            get { return VisuNetCC4.Resources.LanroLin5.VNCClient.Enums.ResourceManager; }
        }

        protected override string Prefix
        {
            get { return "ScreenStretchMode"; }
        }

    }

}
