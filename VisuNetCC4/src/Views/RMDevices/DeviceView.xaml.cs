/*
 * Code-behind for the device view that keeps the profiles grid layout in the current user's
 * registry, restoring it when the grid loads and saving it when the grid unloads or the dispatcher
 * starts shutting down. It also hands mouse-wheel scrolling from the table to the surrounding
 * scroll viewer.
 */
using System;
using System.Windows;
using System.Windows.Input;
using VisuNetCC4.Extensions;

namespace VisuNetCC4.Views.RMDevices
{
	public partial class DeviceView
	{
		private const string REGISTRY_KEY_COMPANY = "HKEY_CURRENT_USER\\SOFTWARE\\Dordevel+Quadalio\\VisuNetCC";
		private const string REGISTRY_VALUE_LAYOUT_PROFILES = "LayoutDeviceViewProfiles";

		public DeviceView()
		{
			InitializeComponent();
            Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;

            gridProfiles.Focus();
        }

        /// <summary>
        /// Marking the event handled keeps the table from consuming the wheel; a copy raised as
        /// MouseWheelEvent on scrollViewer scrolls the outer area instead.
        /// </summary>
        private void TableView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			e.Handled = true;

			var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
			{
				RoutedEvent = UIElement.MouseWheelEvent
			};
			scrollViewer.RaiseEvent(eventArg);
		}

        private void gridProfiles_Unloaded(object sender, RoutedEventArgs e)
        {
            gridProfiles.SaveLayoutToRegistry(REGISTRY_KEY_COMPANY, REGISTRY_VALUE_LAYOUT_PROFILES);
            // Dropping the shutdown handler here keeps shutdown from saving again for a grid that
            // is no longer loaded.
            Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;
        }

        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            gridProfiles.SaveLayoutToRegistry(REGISTRY_KEY_COMPANY, REGISTRY_VALUE_LAYOUT_PROFILES);
        }

        private void gridProfiles_Loaded(object sender, RoutedEventArgs e)
        {
            gridProfiles.RestoreLayoutFromRegistry(REGISTRY_KEY_COMPANY, REGISTRY_VALUE_LAYOUT_PROFILES);
            // The shutdown save is held only while the grid is loaded, so the dispatcher keeps no
            // unloaded view alive.
            Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;
            // Removing before adding leaves at most one handler, even though the constructor has
            // already subscribed and Loaded can fire more than once.
            Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
        }
	}
}
