// Stand-in for DevExpress WPF types, written from this program's callers: the frame that
// FrameNavigationService shows views in.
using System.Windows.Controls;

namespace DevExpress.Xpf.WindowsUI
{
    public class NavigationFrame : ContentControl
    {
    }
}
