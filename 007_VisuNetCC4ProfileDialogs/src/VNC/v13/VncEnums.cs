namespace VisuNetCC4.ProfileDialogs.VNC.v13
{
    using System.ComponentModel;

    // The VNC editors of every version use these enums. The settings XML stores the member names,
    // so the names must stay as they are.

    /// <summary>
    /// The colour depth in reduced colour-depth mode.
    /// </summary>
    [TypeConverter(typeof(VncColorDepthEnumConverter))]
    public enum VncColorDepthEnum
    {
        Automatic,
        MSB1,
        MSB2,
        MSB3,
        MSB4,
        MSB5,
        MSB6,
        MSB7,
        MSB8
    }

    /// <summary>
    /// The connection proxy.
    /// </summary>
    [TypeConverter(typeof(VncConnectionProxyTypeEnumConverter))]
    public enum VncConnectionProxyTypeEnum
    {
        None,
        LanroLin3,
        Repeater,
        Socks5,
        SSH,
        UltraVncMsLogon,
        UltraVncViaMsLogon,
        VncServerRaw
    }

    /// <summary>
    /// How the mouse cursor is shown.
    /// </summary>
    [TypeConverter(typeof(VncCursorModeEnumConverter))]
    public enum VncCursorModeEnum
    {
        ShowRemoteCursor = 0,
        HideRemoteCursor = 1,
        HideLocalCursor = 2,
        Remote = 3,
        Local = 4
    }

    /// <summary>
    /// How the local cursor follows the remote one.
    /// </summary>
    [TypeConverter(typeof(VncCursorTrackingModeEnumConverter))]
    public enum VncCursorTrackingModeEnum
    {
        CenterOnRemotePos,
        HideFixed,
        HideFree,
        ShowFixed,
        ShowFree
    }

    /// <summary>
    /// The encoding.
    /// </summary>
    [TypeConverter(typeof(VncEncodingEnumConverter))]
    public enum VncEncodingEnum
    {
        Hextile,
        RAW,
        RRE,
        ZLIB,
        ZRLE
    }

    /// <summary>
    /// How the session is encrypted.
    /// </summary>
    [TypeConverter(typeof(VncEncryptionPluginTypeEnumConverter))]
    public enum VncEncryptionPluginTypeEnum
    {
        AES128,
        AES256,
        None,
        ZipAES128,
        ZipAES256
    }

    /// <summary>
    /// The screen stretch mode. Off has a value of its own, so that it and ScrollBars stay apart.
    /// </summary>
    [TypeConverter(typeof(VncScreenStretchModeEnumConverter))]
    public enum VncScreenStretchModeEnum
    {
        Live = 0,
        ScrollBars = 1,
        Actual = 2,
        Keep_Aspect_Ratio = 3,
        ScrollBars_Actual = 4,
        Keep_Aspect_Ratio_Scroll_Bars = 5,
        Off = 6
    }

    /// <summary>
    /// The quality of the stretched screen.
    /// </summary>
    [TypeConverter(typeof(VncScreenStretchRenderingQualityEnumConverter))]
    public enum VncScreenStretchRenderingQualityEnum
    {
        High,
        Low
    }
}
