/*
 * Builds a fixed sample tree for design-time display: a root holds a device, a group and a dynamic
 * group, and the group holds a second device and a nested group, each joined only by setting
 * Parent.
 */
using System.Collections.ObjectModel;

using VisuNetCC4.Models;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.Views.RMDevices
{
    public class RMDevicesViewModelDesignTime
    {
        #region Konstruktor

        public RMDevicesViewModelDesignTime()
        {
            this.TreeItems = new ObservableCollection<TreeViewRootItem>();

            var root = new TreeViewRootItem
            {
                TreeName = "Root",
                IsExpanded = true
            };
            // Only the root enters TreeItems; every other node is tied in solely through its
            // Parent setting.
            this.TreeItems.Add(root);

            var device1 = new TreeViewRMItem(new XmlRMDevice() {HostName = "Device1", Name = "Device1"});
            device1.Parent = root;

            var group1 = new XmlGroup();
            group1.Name = "Level 1";

            var level1 = new TreeViewGroup(group1)
            {
                IsExpanded = true,
                Parent = root
            };

            var dynamicGroup1 = new TreeViewDynamicGroup(new XmlDynamicGroup {Name = "Filter"})
            {
                Parent = root
            };

            // Sets HostName only, unlike device1, which also sets Name.
            var device1XY = new TreeViewRMItem(new XmlRMDevice() { HostName = "Device1_1" });
            device1XY.Parent = level1;

            // Parent is level1, giving three depths: Root, Level 1, Level 2.
            var level2 = new TreeViewGroup(new XmlGroup() { Name = "Level 2" })
            {
                Parent = level1
            };


        }
        #endregion Konstruktor

        #region Properties

        /// <summary>
        /// The constructor fills this with the single root item.
        /// </summary>
        public ObservableCollection<TreeViewRootItem> TreeItems { get; set; }

        #endregion Properties

        #region Methods
        #endregion Methods
    }
}
