/*
 * Builds the navigation tree from the project's groups, devices and dynamic groups, and shows a
 * view for the selected node. A node's view model is created the first time the node is shown and
 * then kept on the node. The tree is rebuilt from scratch whenever one of the three project lists
 * changes in a way that can move a node, and each rebuild clears the selection. The add commands
 * put devices, groups and dynamic groups under the selected group and need the device-management
 * privilege. Other parts of the program ask for a device to be shown with
 * RmNavigationRequestedMessage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using VisuNetCC4.Commands;
using VisuNetCC4.DataTypes;
using VisuNetCC4.Dialogs;
using VisuNetCC4.Extensions;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Messages;
using VisuNetCC4.Models;
using VisuNetCC4.Models.Messages;
using VisuNetCC4.Properties;
using VisuNetCC4.Services;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.Views.RMDevices
{
    /// <summary>
    /// The devices part of the main window: the navigation tree of groups, devices and dynamic
    /// groups, and the device lists or the device shown for the selected node.
    /// </summary>
    [POCOViewModel]
    public class RmDevicesViewModel : NavigationViewModelBase
    {
        /// <summary>
        /// Names of the two root nodes; RemoteMonitors also picks the all-devices view in
        /// CreateViewModel.
        /// </summary>
        public const string RemoteMonitors = "Remote Monitors";
        public const string DynamicGroups = "Dynamic Groups";

        private readonly ProjectService _projectService;
        private readonly PrivilegeService _privilegeService;
        private readonly IMessenger _messenger;
        /// <summary>
        /// The node whose view is currently in the navigation frame; it stops the same node from
        /// being shown twice.
        /// </summary>
        private TreeViewItemBase _shownTreeItem;

        public static RmDevicesViewModel Create()
        {
            return ViewModelSource.Create(() => new RmDevicesViewModel());
        }

        protected RmDevicesViewModel()
        {
            _projectService = IoC.Instance.Get<ProjectService>();
            _privilegeService = IoC.Instance.Get<PrivilegeService>();
            _messenger = IoC.Instance.Get<IMessenger>();
            // Its CanExecute needs a device node to be selected and the device-management
            // privilege.
            DeleteDeviceCommand = new DelegateCommand(DeleteSelectedDevice, () => SelectedTreeItem is TreeViewRMItem && _privilegeService.HasPrivilege(Privilege.CAN_MANAGE_DEVICES));

            // Only changes that move a node rebuild the tree; names follow through the nodes.
            _projectService.Devices.ListChanged += (s, e) => RebuildTreeOn(e, nameof(XmlRMDevice.ParentGroupId));
            _projectService.Groups.ListChanged += (s, e) => RebuildTreeOn(e, nameof(XmlGroup.ParentGroupId));
            // With null, an item change never rebuilds, so editing a dynamic group leaves the tree
            // as it is; adds, removes and resets still rebuild.
            _projectService.DynamicGroups.ListChanged += (s, e) => RebuildTreeOn(e, null);
            // Registered for this instance; other parts ask for a device to be shown with this
            // message.
            _messenger.Register<RmNavigationRequestedMessage>(this, OnRmNavigationRequested);
            // The first build runs before any view is attached, so SelectedTreeItem starts out
            // null.
            RebuildTree();
        }

        public ObservableCollection<TreeViewRootItem> TreeItems { get; } = new ObservableCollection<TreeViewRootItem>();

        public virtual TreeViewItemBase SelectedTreeItem { get; protected set; }

        public ICommand DeleteDeviceCommand { get; }

        /// <summary>
        /// Pastes copied profiles into the device shown.
        /// </summary>
        public ICommand PasteProfileCommand => (_shownTreeItem?.ViewModel as DeviceViewModel)?.PasteProfileCommand;

        /// <summary>
        /// Each access looks the service up again by this key among the services the view
        /// registers.
        /// </summary>
        protected IDialogService DialogService => GetService<IDialogService>("dialogService");

        protected IDialogService ScanDevicesDialogService => GetService<IDialogService>("scanDevicesDialogService");

        protected INavigationService DevicesNavigationService => GetService<INavigationService>("devicesNavigationService");

        /// <summary>
        /// 0 when the selection is not a group, which puts new devices and groups at the top level.
        /// </summary>
        private int SelectedGroupId => (SelectedTreeItem as TreeViewGroup)?.ReferencedGroup.Id ?? 0;

        /// <summary>
        /// Shows what belongs to the node: the device list of all devices, of a group or of a
        /// dynamic group, or the device. The node already shown is not shown again: a second view of
        /// its view model would empty the list when the first one unloads.
        /// </summary>
        public void SelectedTreeItemChanged(TreeViewItemBase item)
        {
            // The selection is recorded even when no navigation follows, so the can-execute checks
            // always use the current node.
            SelectedTreeItem = item;
            var navigation = DevicesNavigationService;
            if (navigation == null || item == _shownTreeItem)
            {
                // No frame to show the node in yet, or the node is shown already.
                return;
            }

            _shownTreeItem = item;
            Show(item, navigation);
        }

        private void Show(TreeViewItemBase item, INavigationService navigation)
        {
            // A view model is created once per node and reused on later visits. A null result, as
            // for the Dynamic Groups root, is tried again on the next show, and nothing is
            // navigated.
            item.ViewModel = item.ViewModel ?? CreateViewModel(item);
            if (item.ViewModel != null)
            {
                // Device nodes open the device view; groups, dynamic groups and the Remote
                // Monitors root open the device list view.
                navigation.Navigate(item is TreeViewRMItem ? "DeviceView" : "DeviceManagementView", item.ViewModel, null, this, false);
            }
        }

        /// <summary>
        /// Moves a device into a group; 0 is the top level.
        /// </summary>
        public void ReassignRm(XmlRMDevice device, int groupId)
        {
            // Setting the group the device already has sends no dirty message.
            if (device.ParentGroupId != groupId)
            {
                device.ParentGroupId = groupId;
                _messenger.Send(new ProjectDirtyMessage());
            }
        }

        public void AddDevicesManually()
        {
            var vm = AddDevicesManuallyViewModel.Create();
            if (DialogService.ShowDialog(MessageButton.OKCancel, Strings.AddDevices_Title, nameof(AddDevicesManuallyDialog), vm) == MessageResult.OK)
            {
                AddDevices(vm.DevicesList);
            }
        }

        public bool CanAddDevicesManually() => CanManageDevices();

        public void ScanDevices()
        {
            var vm = ScanDevicesViewModel.Create();
            if (ScanDevicesDialogService.ShowDialog(MessageButton.OKCancel, Strings.ScanDevices_Title, nameof(ScanDevicesDialog), vm) == MessageResult.OK)
            {
                // Scanned devices go through the same filtering and duplicate check as devices
                // entered by hand.
                AddDevices(vm.FoundDevices);
            }
        }

        public bool CanScanDevices() => CanManageDevices();

        /// <summary>
        /// Adds a device for each host name that is not blank and not yet in the project, in the
        /// selected group.
        /// </summary>
        private void AddDevices(IEnumerable<RMDeviceCommunicationItem> items)
        {
            // Blank host names are skipped; the others are trimmed before the duplicate check.
            foreach (var item in items.Where(i => !string.IsNullOrWhiteSpace(i.HostName)))
            {
                // New devices go into the selected group, or to the top level when the selection
                // is not a group.
                var device = new XmlRMDevice(item.HostName.Trim(), item.Port) { ParentGroupId = SelectedGroupId };
                // A device is already present only when host name and port both match exactly and
                // with the same letter case. Example: host A on port 1 is skipped if A:1 exists,
                // but A on port 2 is added. Duplicates within one batch are caught too, because
                // each device is added before the next one is checked.
                if (!_projectService.Devices.Any(d => d.HostName == device.HostName && d.Port == device.Port))
                {
                    _projectService.Devices.Add(device);
                }
            }
        }

        public void AddGroup()
        {
            var vm = AddGroupDeviceModel.Create();
            // The blank check runs before trimming, so a name made only of spaces adds no group.
            if (DialogService.ShowDialog(MessageButton.OKCancel, Strings.AddGroup_Title, nameof(AddGroupDialog), vm) == MessageResult.OK
                && !string.IsNullOrWhiteSpace(vm.Foldername))
            {
                _projectService.AddGroup(new XmlGroup(_projectService.GetId()) { Name = vm.Foldername.Trim(), ParentGroupId = SelectedGroupId });
            }
        }

        public bool CanAddGroup() => CanManageDevices();

        public void DeleteGroup()
        {
            // The cast relies on CanDeleteGroup, which requires a group node to be selected.
            _projectService.DeleteGroup(((TreeViewGroup)SelectedTreeItem).ReferencedGroup);
        }

        public bool CanDeleteGroup() => SelectedTreeItem is TreeViewGroup && CanManageDevices();

        public void AddDynamicGroup()
        {
            var vm = DynamicGroupDialogViewModel.Create();
            if (DialogService.ShowDialog(MessageButton.OKCancel, Strings.DynamicGroup_Title, nameof(DynamicGroupDialog), vm) == MessageResult.OK)
            {
                _projectService.AddDynamicGroup(vm.CreateXmlDynamicGroup());
                _messenger.Send(new ProjectDirtyMessage());
            }
        }

        public bool CanAddDynamicGroup() => CanManageDevices();

        public void EditDynamicGroup()
        {
            var dynamicGroup = ((TreeViewDynamicGroup)SelectedTreeItem).ReferencedDynamicGroup;
            var vm = DynamicGroupDialogViewModel.Create(dynamicGroup);
            if (DialogService.ShowDialog(MessageButton.OKCancel, Strings.DynamicGroup_Title, nameof(DynamicGroupDialog), vm) == MessageResult.OK)
            {
                // The existing dynamic group is updated in place. Its node stays in the tree,
                // since item changes of dynamic groups never rebuild it.
                vm.UpdateXmlDynamicGroup(ref dynamicGroup);
                _messenger.Send(new ProjectDirtyMessage());
            }
        }

        public bool CanEditDynamicGroup() => SelectedTreeItem is TreeViewDynamicGroup && CanManageDevices();

        public void DeleteDynamicGroup()
        {
            _projectService.DeleteDynamicGroup(((TreeViewDynamicGroup)SelectedTreeItem).ReferencedDynamicGroup);
            _messenger.Send(new ProjectDirtyMessage());
        }

        public bool CanDeleteDynamicGroup() => CanEditDynamicGroup();

        public void EnterPassword()
        {
            new OpenEnterPasswordDialogCommand(DialogService).ExecuteAsync(((TreeViewRMItem)SelectedTreeItem).ReferencedDevice);
        }

        public bool CanEnterPassword() => SelectedTreeItem is TreeViewRMItem;

        public void BroadcastMessage()
        {
            IoC.Instance.Get<BroadcastMessageCommand>().Execute(((TreeViewRMItem)SelectedTreeItem).ReferencedDevice);
        }

        /// <summary>
        /// Broadcasting needs a device node, a device that is online and the device-control
        /// privilege.
        /// </summary>
        public bool CanBroadcastMessage() => SelectedTreeItem is TreeViewRMItem rm && rm.ReferencedDevice.Status == ConnectionStatus.Online && _privilegeService.HasPrivilege(Privilege.CAN_CONTROL_DEVICES);

        private bool CanManageDevices() => _privilegeService.HasPrivilege(Privilege.CAN_MANAGE_DEVICES);

        private void DeleteSelectedDevice()
        {
            IoC.Instance.Get<DeleteDeviceCommand>().ShowConfirmationDialogAndDeleteDevice(((TreeViewRMItem)SelectedTreeItem).ReferencedDevice);
        }

        private object CreateViewModel(TreeViewItemBase item)
        {
            switch (item)
            {
                case TreeViewGroup group:
                    return GroupManagementViewModel.Create(group.ReferencedGroup);
                case TreeViewDynamicGroup dynamicGroup:
                    return ViewModelSource.Create(() => new DynamicGroupManagementViewModel(dynamicGroup.ReferencedDynamicGroup));
                case TreeViewRMItem rm:
                    return IoC.Instance.Get<Func<XmlRMDevice, DeviceViewModel>>()(rm.ReferencedDevice);
                case TreeViewRootItem root when root.TreeName == RemoteMonitors:
                    return ViewModelSource.Create<AllDevicesManagementViewModel>();
                default:
                    return null;
            }
        }

        private void OnRmNavigationRequested(RmNavigationRequestedMessage message)
        {
            // Searches every node below both roots for the node of exactly that device object; a
            // device that is not in the tree is ignored.
            var node = TreeItems.SelectMany(root => root.Descendants()).OfType<TreeViewRMItem>().FirstOrDefault(rm => rm.ReferencedDevice == message.RmDevice);
            if (node != null)
            {
                // Goes through SelectedTreeItemChanged, so the device is shown unless its node is
                // shown already.
                SelectedTreeItemChanged(node);
            }
        }

        private void RebuildTreeOn(ListChangedEventArgs e, string movingProperty)
        {
            // Adds, removes, resets and moves always rebuild. An item change rebuilds only when it
            // names the moving property, so renaming a device or group leaves the tree as it is.
            if (e.ListChangedType != ListChangedType.ItemChanged || (movingProperty != null && e.PropertyDescriptor?.Name == movingProperty))
            {
                RebuildTree();
            }
        }

        /// <summary>
        /// Groups nest by their parent group, devices sit in theirs; a parent that does not exist
        /// puts them at the top level.
        /// </summary>
        private void RebuildTree()
        {
            // ToList takes a snapshot of all nodes before any of them is disposed.
            foreach (var node in TreeItems.SelectMany(root => root.Descendants()).ToList())
            {
                node.Dispose();
            }

            TreeItems.Clear();
            var remoteMonitors = new TreeViewRootItem { TreeName = RemoteMonitors, IsExpanded = true };
            var dynamicGroups = new TreeViewRootItem { TreeName = DynamicGroups, IsExpanded = true };

            // Groups are sorted by name before they are placed. The dictionary is keyed by group
            // id, so two groups with the same id would throw here.
            var groups = _projectService.Groups.OrderBy(g => g.Name).ToDictionary(g => g.Id, g => new TreeViewGroup(g) { IsExpanded = true });
            foreach (var group in groups.Values)
            {
                // A group whose parent id is unknown, or is its own id, goes under the Remote
                // Monitors root. Example: parent id 0 with no group 0 puts the group at the top
                // level.
                group.Parent = groups.TryGetValue(group.ReferencedGroup.ParentGroupId, out var parent) && parent != group ? parent : (TreeViewItemBase)remoteMonitors;
            }

            foreach (var device in _projectService.Devices.OrderBy(d => d.Name))
            {
                // Devices are placed in name order under their group, or under the root when the
                // group id is unknown, as with 0.
                new TreeViewRMItem(device).Parent = groups.TryGetValue(device.ParentGroupId, out var parent) ? parent : (TreeViewItemBase)remoteMonitors;
            }

            foreach (var dynamicGroup in _projectService.DynamicGroups.OrderBy(g => g.Name))
            {
                // Dynamic groups always sit flat under their own root.
                new TreeViewDynamicGroup(dynamicGroup).Parent = dynamicGroups;
            }

            TreeItems.Add(remoteMonitors);
            TreeItems.Add(dynamicGroups);
            // The selection is cleared, but _shownTreeItem still holds the old node, so the frame
            // keeps its view until a different node is selected.
            SelectedTreeItem = null;
        }
    }
}
