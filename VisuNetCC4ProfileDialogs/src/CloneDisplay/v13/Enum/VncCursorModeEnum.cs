using System.ComponentModel;
using VisuNetCC4.Resources;
using VisuNetCC4.Resources.LanroLin5.VNCClient;
using VisuNetCC4.Shared.Localization;

namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum
{
    /// <summary>
    /// MouseCursorMode.
    /// Which cursor mode should be used?
    /// Valid types : Showremotecursor, hidersmotecursor, hidelocalcursor, remote, local.
    /// </summary>
    [TypeConverter(typeof(VncCursorModeEnumConverter))]
    public enum VncCursorModeEnum : System.Int32
    {
        ///<summary>
        ///HideLocalCursor.
        ///</summary>
        HideLocalCursor = 2,

        ///<summary>
        ///HideRemoteCursor.
        ///</summary>
        HideRemoteCursor = 1,

        ///<summary>
        ///Local.
        ///</summary>
        Local = 4,

        ///<summary>
        ///Remote.
        ///</summary>
        Remote = 3,

        ///<summary>
        ///ShowRemoteCursor.
        ///</summary>
        ShowRemoteCursor = 0,

    }

    /// <summary>
    /// Localizes the display names under the "CursorMode" prefix. The explicit numeric values are
    /// what get stored, so they must stay fixed.
    /// </summary>
    internal class VncCursorModeEnumConverter : EnumLocalizerTypeConverterBase<VncCursorModeEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager
        {
            get { return VisuNetCC4.Resources.LanroLin5.VNCClient.Enums.ResourceManager; }
        }

        protected override string Prefix
        {
            get { return "CursorMode"; }
        }

    }

}
