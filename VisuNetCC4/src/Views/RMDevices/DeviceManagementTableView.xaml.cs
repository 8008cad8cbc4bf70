/*
 * Keeps the tableRMDevices grid layout in one registry value under the current user's hive: it is
 * restored on each Loaded and saved on Unloaded and when the dispatcher shuts down.
 */
using System.Windows;
using System.Windows.Controls;
using VisuNetCC4.Extensions;
using VisuNetCC4.Infrastructure;

namespace VisuNetCC4.Views.RMDevices
{
	public partial class DeviceManagementTableView : UserControl
	{
		/// <summary>
		/// Value name shared by save and restore; after renaming it, layouts saved under the old
		/// name are no longer read.
		/// </summary>
		private const string REGISTRY_VALUE_LAYOUT_RMDEVICES = "LayoutDeviceManagementDevices";

		#region Constructor

		public DeviceManagementTableView()
		{
			InitializeComponent();
			// Subscribed from construction, so a view that is still loaded at exit saves its
			// layout during dispatcher shutdown.
			this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
		}

		private void Dispatcher_ShutdownStarted(object sender, System.EventArgs e)
		{
			// save last layout
			this.tableRMDevices.SaveLayoutToRegistry("HKEY_CURRENT_USER\\SOFTWARE\\Dordevel+Quadalio\\VisuNetCC", REGISTRY_VALUE_LAYOUT_RMDEVICES);
		}

		#endregion Constructor

		#region Events
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			this.tableRMDevices.RestoreLayoutFromRegistry("HKEY_CURRENT_USER\\SOFTWARE\\Dordevel+Quadalio\\VisuNetCC", REGISTRY_VALUE_LAYOUT_RMDEVICES);
			// The shutdown save is held only while the view is loaded, so the dispatcher keeps no
			// unloaded view alive.
			this.Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;
			// Removing first keeps a single subscription, since the constructor already added one
			// and Loaded may fire again after each Unloaded.
			this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
		}
		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			// save layout
			this.tableRMDevices.SaveLayoutToRegistry("HKEY_CURRENT_USER\\SOFTWARE\\Dordevel+Quadalio\\VisuNetCC", REGISTRY_VALUE_LAYOUT_RMDEVICES);
			this.Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;
		}
		#endregion Events
	}
}
