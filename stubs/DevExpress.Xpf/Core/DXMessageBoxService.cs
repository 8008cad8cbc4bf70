// Stand-in for DevExpress WPF types, written from this program's callers: the message box
// service.
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// Shows a WPF MessageBox, owned by the window of the element the service is attached to when
    /// it has one (the IoC container also creates it unattached).
    /// </summary>
    public class DXMessageBoxService : ServiceBase, IMessageBoxService
    {
        public MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult)
        {
            // MessageButton, MessageIcon and MessageResult carry the numbers of WPF's enums.
            var buttons = (MessageBoxButton)button;
            var image = (MessageBoxImage)icon;
            var owner = this.GetOwnerWindow();
            var result = owner != null
                ? MessageBox.Show(owner, messageBoxText, caption, buttons, image, (MessageBoxResult)defaultResult)
                : MessageBox.Show(messageBoxText, caption, buttons, image, (MessageBoxResult)defaultResult);
            return (MessageResult)result;
        }
    }
}
