// Stand-in for DevExpress WPF types, written from this program's callers: the service that closes
// the window of the view it is attached to. DevExpress declares ICurrentWindowService in
// DevExpress.Mvvm; it is kept here beside the one service that implements it.
using System.Windows;
using DevExpress.Mvvm.UI;

namespace DevExpress.Mvvm
{
    public interface ICurrentWindowService
    {
        void Close();
    }
}

namespace DevExpress.Mvvm.UI
{
    public class CurrentWindowService : ServiceBase, ICurrentWindowService
    {
        public void Close()
        {
            this.GetOwnerWindow()?.Close();
        }
    }
}
