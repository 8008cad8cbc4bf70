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
            var buttons = button == MessageButton.OK ? MessageBoxButton.OK
                : button == MessageButton.OKCancel ? MessageBoxButton.OKCancel
                : button == MessageButton.YesNo ? MessageBoxButton.YesNo
                : MessageBoxButton.YesNoCancel;
            var image = icon == MessageIcon.Error ? MessageBoxImage.Error
                : icon == MessageIcon.Question ? MessageBoxImage.Question
                : icon == MessageIcon.Warning ? MessageBoxImage.Warning
                : MessageBoxImage.Information;
            var owner = this.GetOwnerWindow();
            var result = owner != null
                ? MessageBox.Show(owner, messageBoxText, caption, buttons, image, (MessageBoxResult)defaultResult)
                : MessageBox.Show(messageBoxText, caption, buttons, image, (MessageBoxResult)defaultResult);
            return (MessageResult)result;
        }
    }
}
