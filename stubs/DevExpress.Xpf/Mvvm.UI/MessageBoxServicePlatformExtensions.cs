// Stand-in for DevExpress WPF types, written from this program's callers: the message box call
// with WPF's button and image enums.
using System.Windows;

namespace DevExpress.Mvvm
{
    public static class MessageBoxServicePlatformExtensions
    {
        public static MessageBoxResult Show(this IMessageBoxService service, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            // MessageButton, MessageIcon and MessageResult carry the numbers of WPF's enums.
            return (MessageBoxResult)service.ShowMessage(messageBoxText, caption, (MessageButton)button, (MessageIcon)icon);
        }
    }
}
