/*
 * Holds the new name typed in the rename dialog. DevExpress property storage raises change
 * notification whenever the value changes.
 */
using System.Windows.Controls;
using DevExpress.Mvvm;

#pragma warning disable SA1600 // Elements should be documented

namespace VisuNetCC4.Dialogs
{
    /// <summary>
    /// Interaction logic for RenameRmDialogView.xaml
    /// </summary>
    public partial class RenameRmDialogView : UserControl
    {
        public RenameRmDialogView()
        {
            this.InitializeComponent();
        }
    }

    internal class RenameRmDialogViewModel : ViewModelBase
    {
        public string NewDeviceName
        {
            get { return this.GetProperty(() => this.NewDeviceName); }
            set { this.SetProperty(() => this.NewDeviceName, value); }
        }
    }
}
