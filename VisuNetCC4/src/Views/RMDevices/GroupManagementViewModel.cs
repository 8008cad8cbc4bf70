/*
 * Includes a device only when its parent group id equals the id of the group given at creation.
 * Callers use Create, which builds the POCO view model through DevExpress ViewModelSource; the
 * constructor is protected.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using VisuNetCC4.Models;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.Views.RMDevices
{
    [POCOViewModel]
    public class GroupManagementViewModel : DeviceSetManagementViewModelBase
    {
        public static GroupManagementViewModel Create(XmlGroup group) =>
            ViewModelSource.Create(() => new GroupManagementViewModel(group));

        private readonly int groupId;

        protected GroupManagementViewModel(XmlGroup group)
        {
            // Only the id is copied, so a later change to the group's Id does not alter the
            // filter.
            groupId = group.Id;
        }

        protected override bool ShouldIncludeRmDevice(RMDeviceManagementItem rm)
        {
            return rm.ReferencedDevice.ParentGroupId == groupId;
        }
    }
}
