// Stand-in for the DevExpress.Mvvm library: dialog buttons (UICommand) and the message box enums.
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    public enum MessageButton
    {
        OK,
        OKCancel,
        YesNoCancel,
        YesNo,
    }

    public enum MessageIcon
    {
        Error,
        Question,
        Warning,
        Information,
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
