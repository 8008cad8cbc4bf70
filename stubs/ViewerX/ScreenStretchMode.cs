// Plain stand-in for the ActiveX VNC viewer control: how the remote screen is
// fitted into the viewer.
namespace ViewerX
{
    public enum ScreenStretchMode
    {
        fittoScreen,
        stretchFullScreen,
    }
}
