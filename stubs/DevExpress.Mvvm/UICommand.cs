// Stand-in for the DevExpress.Mvvm library: dialog buttons (UICommand) and the message box enums.
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// The numbers are those of WPF's MessageBoxButton.
    /// </summary>
    public enum MessageButton
    {
        OK = 0,
        OKCancel = 1,
        YesNoCancel = 3,
        YesNo = 4,
    }

    /// <summary>
    /// The numbers are those of WPF's MessageBoxImage.
    /// </summary>
    public enum MessageIcon
    {
        Error = 16,
        Question = 32,
        Warning = 48,
        Information = 64,
    }

    /// <summary>
    /// The numbers are those of WPF's MessageBoxResult, which some dialog buttons carry as their Id.
    /// </summary>
    public enum MessageResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7,
    }

    /// <summary>
    /// A dialog button. The dialog runs Command (with a CancelEventArgs that can keep the dialog
    /// open) and returns the button it closed with.
    /// </summary>
    public class UICommand
    {
        public object Id { get; set; }

        public object Caption { get; set; }

        public ICommand Command { get; set; }

        public bool IsDefault { get; set; }

        public bool IsCancel { get; set; }
    }
}
