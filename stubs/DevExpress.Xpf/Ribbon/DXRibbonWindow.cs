// Stand-in for DevExpress WPF types, written from this program's callers: the ribbon window.
using System.Windows;

namespace DevExpress.Xpf.Ribbon
{
    public class DXRibbonWindow : Window
    {
    }
}
