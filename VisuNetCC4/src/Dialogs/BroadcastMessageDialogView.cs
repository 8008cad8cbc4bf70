/*
 * Code-behind for the broadcast dialog, plus a view model that holds only the message text the
 * user enters.
 */
using System.Windows.Controls;
using DevExpress.Mvvm;

namespace VisuNetCC4.Dialogs
{
    /// <summary>
    /// Interaction logic for BroadcastMessageDialogView.xaml
    /// </summary>
    public partial class BroadcastMessageDialogView : UserControl
    {
        public BroadcastMessageDialogView()
        {
            this.InitializeComponent();
        }
    }

    internal class BroadcastMessageDialogViewModel : ViewModelBase
    {
        public string Message { get; set; }

        public BroadcastMessageDialogViewModel()
        {
        }
    }
}
