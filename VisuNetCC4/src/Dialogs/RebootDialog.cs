/*
 * Confirms a device reboot and lets the user choose the write-filter state to apply.
 */
using System.Windows.Controls;
using DevExpress.Mvvm;

#pragma warning disable SA1600 // Elements should be documented

namespace VisuNetCC4.Dialogs
{
    /// <summary>
    /// Interaction logic for RebootDialog.xaml
    /// </summary>
    public partial class RebootDialog : UserControl
    {
        public RebootDialog()
        {
            this.InitializeComponent();
        }
    }

    public class RebootDialogViewModel : ViewModelBase
    {
        public RebootDialogViewModel(string deviceName, bool writeFilterStatus)
        {
            this.DeviceName = deviceName;
            this.WriteFilterStatus = writeFilterStatus;
            // Starts equal to the current status, so the pair shows whether the user changed the
            // write-filter choice.
            this.EnableWriteFilter = writeFilterStatus;
        }

        public string DeviceName { get; private set; }

        public bool WriteFilterStatus { get; private set; }

        public bool EnableWriteFilter { get; set; }
    }
}
