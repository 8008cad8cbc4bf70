/*
 * Code-behind for a cleanup wizard page view whose grid lets a row be selected only when its item
 * is both a device management item and a disk management item, the device is online and cleanup is
 * supported.
 */
using VisuNetCC4.Views.RMDevices.DataTypes;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using VisuNetCC4.Controls;
using VisuNetCC4.Models;

namespace VisuNetCC4.Wizards.Cleanup.Pages
{
    /// <summary>
    /// Interaction logic for CleanupSelectTargetDevicePageView.xaml
    /// </summary>
    public partial class CleanupSelectTargetDevicePageView : UserControl
    {

        public CleanupSelectTargetDevicePageView()
        {
            InitializeComponent();
        }

        private void TableViewEx_CanSelectRow(object sender, CanSelectRowEventArgs e)
        {
            
            bool canSelect = false;

            if (sender is TableView tableView)
            {
                if (tableView.Grid.IsValidRowHandle(e.RowHandle))
                {
                    if (e.Row is RMDeviceManagementItem deviceItem && e.Row is RMDeviceDiskManagementItem deviceDiskItem)
                    {
                        canSelect = deviceItem.OnlineStatus == ConnectionStatus.Online;
                        canSelect &= deviceDiskItem.CleanupSupported;
                    }
                }
            }
            // Invalid row handles, other senders and rows not of both types stay unselectable,
            // because canSelect starts false.
            e.CanSelect = canSelect;
        }
    }
}
