/*
 * Code-behind for the device scan dialog. It only loads the XAML-defined view.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using VisuNetCC4.Models;

#pragma warning disable SA1600 // Elements should be documented

namespace VisuNetCC4.Dialogs
{
    /// <summary>
    /// Interaction logic for ScanDevicesDialog.xaml
    /// </summary>
    public partial class ScanDevicesDialog : UserControl
    {
        public ScanDevicesDialog()
        {
            this.InitializeComponent();
        }
    }
}
