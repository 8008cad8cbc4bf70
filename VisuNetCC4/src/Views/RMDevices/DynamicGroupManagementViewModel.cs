/*
 * Narrows the base device list to devices whose connection status is enabled by the dynamic
 * group's ShowOnline, ShowOffline and ShowOther flags. RMDevices.Refresh is called when a
 * StatusChangedMessage arrives through the default messenger and when any property of the group
 * changes.
 */
using VisuNetCC4.DataTypes;
using VisuNetCC4.Models;
using VisuNetCC4.Models.Messages;
using VisuNetCC4.Views.RMDevices.DataTypes;
using DevExpress.Mvvm;

namespace VisuNetCC4.Views.RMDevices
{
    public class DynamicGroupManagementViewModel : DeviceSetManagementViewModelBase
    {
        private readonly XmlDynamicGroup _dynamicGroup;

        public DynamicGroupManagementViewModel(XmlDynamicGroup dynamicGroup)
        {
            _dynamicGroup = dynamicGroup;
            SetupRefreshOnEvents();
        }

        protected override bool ShouldIncludeRmDevice(RMDeviceManagementItem rm)
        {
            return OnlineStatusMatches(rm);
        }

        private bool OnlineStatusMatches(RMDeviceManagementItem rm)
        {
            // Example: with only ShowOther set, a device in any status other than Online or
            // Offline is included and an Online device is not; with no flag set, no device is
            // included.
            if (_dynamicGroup.ShowOnline && rm.OnlineStatus == ConnectionStatus.Online ||
                _dynamicGroup.ShowOffline && rm.OnlineStatus == ConnectionStatus.Offline ||
                _dynamicGroup.ShowOther && rm.OnlineStatus != ConnectionStatus.Online && rm.OnlineStatus != ConnectionStatus.Offline)
                return true;

            return false;
        }

        private void SetupRefreshOnEvents()
        {
            Messenger.Default.Register<StatusChangedMessage>(this, msg => Refresh());
            // Any property change on the group triggers a refresh, not just changes to the three
            // flags.
            _dynamicGroup.PropertyChanged += (_, __) => Refresh();
        }

        private void Refresh()
        {
            RMDevices.Refresh();
        }
    }
}
