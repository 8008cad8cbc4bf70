// Stand-in for DevExpress WPF types, written from this program's callers: the message box call
// with WPF's button and image enums.
using System.Windows;

namespace DevExpress.Mvvm
{
    public static class MessageBoxServicePlatformExtensions
    {
        public static MessageBoxResult Show(this IMessageBoxService service, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            var buttons = button == MessageBoxButton.OKCancel ? MessageButton.OKCancel
                : button == MessageBoxButton.YesNo ? MessageButton.YesNo
                : button == MessageBoxButton.YesNoCancel ? MessageButton.YesNoCancel
                : MessageButton.OK;
            var image = icon == MessageBoxImage.Error ? MessageIcon.Error
                : icon == MessageBoxImage.Question ? MessageIcon.Question
                : icon == MessageBoxImage.Warning ? MessageIcon.Warning
                : MessageIcon.Information;

            // MessageResult carries the numbers of MessageBoxResult.
            return (MessageBoxResult)service.ShowMessage(messageBoxText, caption, buttons, image);
        }
    }
}
