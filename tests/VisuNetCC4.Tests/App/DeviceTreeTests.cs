/*
 * Builds the main window's devices tree, RmDevicesViewModel, over a real ProjectService,
 * PrivilegeService and messenger. These are bound in the IoC kernel before
 * RmDevicesViewModel.Create runs, so the view model's lookups get the same instances the test
 * holds. Dialogs are answered through FakeDialogService's FillIn, and confirmations by a message
 * box fake that says Yes unless a test changes it. Each test changes the project through the view
 * model's commands, or directly, then checks the project's collections, the RemoteMonitors root of
 * the tree, and how many ProjectDirtyMessage notifications arrived on the shared messenger.
 */
using System.Linq;
using DevExpress.Mvvm;
using VisuNetCC4.Commands;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.DataTypes;
using VisuNetCC4.Dialogs;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Infrastructure.Messages;
using VisuNetCC4.Models;
using VisuNetCC4.Models.Messages;
using VisuNetCC4.Services;
using VisuNetCC4.Views.RMDevices;
using VisuNetCC4.Views.RMDevices.DataTypes;
using Xunit;

namespace VisuNetCC4.Tests.App
{
    /// <summary>
    /// The devices tree as the main window shows it: RmDevicesViewModel with the program's
    /// ProjectService and its dialogs answered by the test.
    /// </summary>
    [Collection("App")]
    public class DeviceTreeTests
    {
        private readonly Messenger messenger = new Messenger();
        private readonly FakeDialogService dialogs = new FakeDialogService();
        /// <summary>
        /// Yes by default lets the delete commands go through without a test having to answer their
        /// confirmation.
        /// </summary>
        private readonly FakeMessageBoxService messages = new FakeMessageBoxService { Answer = MessageResult.Yes };
        private readonly ProjectService projectService;
        private readonly RmDevicesViewModel devices;

        public DeviceTreeTests()
        {
            var privileges = new PrivilegeService(messenger);
            projectService = new ProjectService(messenger, new LastProjectService(), privileges);
            // ToMethod returns the test's own instance on every resolve, so anything the view
            // model or its commands fetch from the kernel shares state with these fields.
            IoC.Instance.Kernel.Bind<IMessenger>().ToMethod(context => messenger);
            IoC.Instance.Kernel.Bind<ProjectService>().ToMethod(context => projectService);
            IoC.Instance.Kernel.Bind<PrivilegeService>().ToMethod(context => privileges);
            IoC.Instance.Kernel.Bind<IMessageBoxService>().ToMethod(context => messages);
            // Factory reset tracking comes from the communication tests' FactoryResetState, not
            // from a real FactoryResetStateService.
            IoC.Instance.Kernel.Bind<IFactoryResetStateService>().ToMethod(context => new Communication.RmDeviceServiceTests.FactoryResetState());
            // The project is started before the view model is created, so the tree is built over
            // an empty, open project.
            projectService.StartNewProject();
            // RmDevicesViewModel.Create is called only after all the bindings above are in place.
            devices = RmDevicesViewModel.Create();
            ((ISupportServices)devices).ServiceContainer.RegisterService("dialogService", dialogs);
        }

        /// <summary>
        /// Single throws unless exactly one root carries the RemoteMonitors name, so a missing or
        /// duplicated root fails the test.
        /// </summary>
        private TreeViewRootItem RemoteMonitors => devices.TreeItems.Single(root => root.TreeName == RmDevicesViewModel.RemoteMonitors);

        [Fact]
        public void DevicesAddedByHostNameAppearInTheProjectAndTheTree()
        {
            // The same three rows are entered on both runs below; the blank host is skipped, and
            // the second run adds nothing new, so each host name yields one device.
            dialogs.FillIn = vm =>
            {
                var list = ((AddDevicesManuallyViewModel)vm).DevicesList;
                list.Add(new RMDeviceCommunicationItem { HostName = "panel-1" });
                list.Add(new RMDeviceCommunicationItem { HostName = " " });
                list.Add(new RMDeviceCommunicationItem { HostName = "panel-2" });
            };
            devices.AddDevicesManually();
            devices.AddDevicesManually();

            Assert.Equal(new[] { "PANEL-1", "PANEL-2" }, projectService.Devices.Select(d => d.HostName));
            // No port was entered, so every added device gets 8023.
            Assert.All(projectService.Devices, d => Assert.Equal(8023, d.Port));
            Assert.Equal(new[] { "PANEL-1", "PANEL-2" }, RemoteMonitors.Items.OfType<TreeViewRMItem>().Select(i => i.TreeName));
        }

        [Fact]
        public void GroupsNestAndDevicesMoveBetweenThem()
        {
            var device = new XmlRMDevice("panel-1", 8023);
            projectService.Devices.Add(device);
            var dirty = 0;
            // Counts every ProjectDirtyMessage from here on, including those from adding the two
            // groups.
            messenger.Register<ProjectDirtyMessage>(this, m => dirty++);

            dialogs.FillIn = vm => ((AddGroupDeviceModel)vm).Foldername = "Hall 1";
            devices.AddGroup();
            var hall = RemoteMonitors.Items.OfType<TreeViewGroup>().Single();
            devices.SelectedTreeItemChanged(hall);
            dialogs.FillIn = vm => ((AddGroupDeviceModel)vm).Foldername = "Line 2";
            devices.AddGroup();

            // The device moves under Hall 1; the hall node is then fetched from the tree again
            // before its children are read.
            devices.ReassignRm(device, hall.ReferencedGroup.Id);
            hall = RemoteMonitors.Items.OfType<TreeViewGroup>().Single();
            Assert.Equal(new[] { "Line 2", "PANEL-1" }, hall.Items.Select(i => i.TreeName));
            // Over both group additions and the move together, exactly one ProjectDirtyMessage
            // arrives.
            Assert.Equal(1, dirty);

            devices.SelectedTreeItemChanged(hall);
            devices.DeleteGroup();
            Assert.Equal(0, device.ParentGroupId);
            Assert.Equal(0, projectService.Groups.Single().ParentGroupId);
            Assert.Contains(RemoteMonitors.Items, i => (i as TreeViewRMItem)?.ReferencedDevice == device);
        }

        [Fact]
        public void DynamicGroupIsAddedEditedAndDeletedAsAChangeOfTheProject()
        {
            var dirty = 0;
            messenger.Register<ProjectDirtyMessage>(this, m => dirty++);
            dialogs.FillIn = vm => { ((DynamicGroupDialogViewModel)vm).Name = "Offline"; ((DynamicGroupDialogViewModel)vm).ShowOffline = true; };
            devices.AddDynamicGroup();
            var node = devices.TreeItems.Single(root => root.TreeName == RmDevicesViewModel.DynamicGroups).Items.OfType<TreeViewDynamicGroup>().Single();
            Assert.True(node.ReferencedDynamicGroup.ShowOffline);

            devices.SelectedTreeItemChanged(node);
            // The edit only sets ShowOnline, so the name and ShowOffline from the add are kept.
            dialogs.FillIn = vm => ((DynamicGroupDialogViewModel)vm).ShowOnline = true;
            devices.EditDynamicGroup();
            Assert.Equal(("Offline", true, true), (node.ReferencedDynamicGroup.Name, node.ReferencedDynamicGroup.ShowOnline, node.ReferencedDynamicGroup.ShowOffline));

            // The node selected before the edit is still selected, so the delete acts on it.
            devices.DeleteDynamicGroup();
            Assert.Empty(projectService.DynamicGroups);
            // Adding, editing and deleting each send one ProjectDirtyMessage, which gives 3.
            Assert.Equal(3, dirty);
        }

        [Fact]
        public void SelectingTheNodeShownAgainDoesNotShowItAgain()
        {
            // The view model finds its navigation service under the name
            // "devicesNavigationService".
            var navigation = new FakeNavigationService();
            ((ISupportServices)devices).ServiceContainer.RegisterService("devicesNavigationService", navigation);
            var group = new XmlGroup(projectService.GetId()) { Name = "Hall 1" };
            projectService.AddGroup(group);
            // The group's device list view model needs WPF, which Mono lacks.
            var hall = RemoteMonitors.Items.OfType<TreeViewGroup>().Single();
            // Because the node already has a view model, selecting it navigates without building
            // the group's device list.
            hall.ViewModel = new object();

            devices.SelectedTreeItemChanged(hall);
            // The second selection of the node already shown must not navigate again, so only one
            // view name is recorded.
            devices.SelectedTreeItemChanged(hall);

            Assert.Equal(new[] { "DeviceManagementView" }, navigation.Shown);
        }

        [Fact]
        public void DeletedDevicesLeaveTheProjectTheTreeAndTheirServices()
        {
            var first = new XmlRMDevice("panel-1", 8023);
            var second = new XmlRMDevice("panel-2", 8023);
            projectService.Devices.Add(first);
            projectService.Devices.Add(second);
            // The locator gives each device its own service; after the delete, asking for the same
            // device returns a different instance, so the old one was dropped.
            var locator = new RmDeviceServiceLocator(messenger, projectService);
            var service = locator.GetInstance(first);
            var delete = new DeleteDevicesCommand(projectService, messenger, messages);

            // Answering No to the confirmation leaves both devices in the project.
            messages.Answer = MessageResult.No;
            delete.ShowConfirmationDialogAndDeleteDevices(new[] { first });
            Assert.Equal(2, projectService.Devices.Count);

            messages.Answer = MessageResult.Yes;
            var node = RemoteMonitors.Items.OfType<TreeViewRMItem>().Single(i => i.ReferencedDevice == first);
            devices.SelectedTreeItemChanged(node);
            // DeleteDeviceCommand works on the device of the selected tree node, so the node is
            // selected first.
            devices.DeleteDeviceCommand.Execute(null);

            Assert.Equal(new[] { second }, projectService.Devices);
            Assert.DoesNotContain(RemoteMonitors.Items, i => (i as TreeViewRMItem)?.ReferencedDevice == first);
            Assert.NotSame(service, locator.GetInstance(first));
        }

        [Fact]
        public void OpeningADeviceFromAListSelectsItInTheTree()
        {
            var device = new XmlRMDevice("panel-1", 8023);
            projectService.Devices.Add(device);

            // The navigation request alone makes the tree select the device's node; no tree method
            // is called.
            messenger.Send(new RmNavigationRequestedMessage { RmDevice = device });

            Assert.Same(device, ((TreeViewRMItem)devices.SelectedTreeItem).ReferencedDevice);
        }
    }
}
