// Stand-in for DevExpress WPF types, written from this program's callers: the check box editor.
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class CheckEdit : CheckBox
    {
    }
}
