using System.ComponentModel;
using VisuNetCC4.Resources;
using VisuNetCC4.Resources.LanroLin5.VNCClient;
using VisuNetCC4.Shared.Localization;

namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum
{
    /// <summary>
    /// LocalCursor.
    /// which local cursor tracking mode should be used
    /// Valid types : CenterOnRemotePos, HideFixed, HideFree, ShowFixed, ShowFree.
    /// </summary>
    [TypeConverter(typeof(VncCursorTrackingModeEnumConverter))]
    public enum VncCursorTrackingModeEnum
    {
        ///<summary>
        ///CenterOnRemotePos.
        ///</summary>
        CenterOnRemotePos,

        ///<summary>
        ///HideFixed.
        ///</summary>
        HideFixed,

        ///<summary>
        ///HideFree.
        ///</summary>
        HideFree,

        ///<summary>
        ///ShowFixed.
        ///</summary>
        ShowFixed,

        ///<summary>
        ///ShowFree.
        ///</summary>
        ShowFree,

    }

    /// <summary>
    /// Localizes the display names under the "CursorTrackingMode" prefix. The member order defines
    /// the implicit values 0 to 4.
    /// </summary>
    internal class VncCursorTrackingModeEnumConverter : EnumLocalizerTypeConverterBase<VncCursorTrackingModeEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager
        {
            get { return VisuNetCC4.Resources.LanroLin5.VNCClient.Enums.ResourceManager; }
        }

        protected override string Prefix
        {
            get { return "CursorTrackingMode"; }
        }

    }

}
