/*
 * Mirrors the project's RM device list into a filtered, name-sorted collection of management items
 * for the UI, and offers privilege-gated commands that act on the selected devices. Items are
 * built in NavigatedTo and kept in step with the device list through its ListChanged and
 * BeforeRemove events while the view is navigated to. They are dropped, with their device
 * subscriptions released, when the view unloads. Selection flows from the table's
 * SelectedDevicesInTable into each item's IsSelected flag, and SelectedDevices rebuilds itself
 * from those flags on every read, so commands see the current selection. Subclasses supply only
 * the filter that decides which items appear.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.WindowsUI.Navigation;
using VisuNetCC4.Commands;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Messages;
using VisuNetCC4.Models;
using VisuNetCC4.Models.Messages;
using VisuNetCC4.Services;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.Views.RMDevices
{
    public abstract class DeviceSetManagementViewModelBase : NavigationViewModelBase, IDeviceSetManagementViewModel, INavigationAware
    {
	    #region dependencies
		
		/// <summary>
		/// Backing list of the RMDevices view; every item added here is subscribed to its device's
		/// property changes, and each removal path unsubscribes it first.
		/// </summary>
		protected readonly ObservableCollection<RMDeviceManagementItem> _allRmDevices;
		
		private readonly ObservableCollection<XmlGroup> _groups;

		protected ProjectService _projectService;
	    protected IMessenger _messenger;
	    protected PrivilegeService _privilegeService;
	    protected IDialogService _dialogService;
	    private DeleteDevicesCommand _deleteDevicesCommand;
	    private BroadcastMessageCommand _broadcastMessageCommand;

	    #endregion

		/// <summary>
		/// The single instance that SelectedDevices returns; it is refilled on every read, so a
		/// reference kept by a caller changes contents.
		/// </summary>
		private readonly ObservableCollection<RMDeviceManagementItem> _selectedDevices = new ObservableCollection<RMDeviceManagementItem>();
		/// <summary>
		/// Filled from the table's selection; each change is pushed into the items' IsSelected
		/// flags by UpdateSelectedDevicesInTable.
		/// </summary>
		public ObservableCollection<RMDeviceManagementItem> SelectedDevicesInTable { get; } = new ObservableCollection<RMDeviceManagementItem>();

        /// <summary>
        /// Gets the selected RM devices.
        /// </summary>
        public ObservableCollection<RMDeviceManagementItem> SelectedDevices
        {
            get
            {
                // Clearing and refilling the same instance raises collection-change events to
                // bindings; with three items of which two have IsSelected set, the list ends up
                // holding those two in list order.
                _selectedDevices.Clear();
                _allRmDevices.Where(x => x.IsSelected).ForEach(x => _selectedDevices.Add(x));
                return _selectedDevices;
            }
        }

        /// <summary>
        /// Change notification for this comes from the CollectionChanged handler attached in the
        /// constructor.
        /// </summary>
        public bool AllRmDevicesIsEmpty => _allRmDevices.Count == 0;

        /// <summary>
        /// Indicates whether the editor can be used to assign groups to RMs
        /// </summary>
        public bool CanAssignRmsToGroups
        {
            // Evaluated on each read; OnUserChanged raises a change for this property so bindings
            // read it again after a user switch.
            get { return _privilegeService.HasPrivilege(Privilege.CAN_MANAGE_DEVICES); }
        }

        #region Bound properties

        private RmDevicesViewMode _viewMode;
	    public ICollectionView RMDevices { get; }
	    public ICollectionView Groups { get; }

	    public RmDevicesViewMode ViewMode
	    {
		    get { return _viewMode; }
		    set { SetProperty(ref _viewMode, value, nameof(ViewMode)); }
	    }

	    #endregion Bound properties

	    protected DeviceSetManagementViewModelBase()
        {
	        // Runs before anything else because the lines below use _projectService and
	        // _messenger.
	        PopulateDependencies();
			EnsureDependenciesNotNull();

	        _allRmDevices = new ObservableCollection<RMDeviceManagementItem>();
	        // The default view is shared by everything bound to _allRmDevices, so the filter and
	        // sort set here apply to all of them; the filter calls ShouldIncludeRmDevice for each
	        // item.
	        RMDevices = CollectionViewSource.GetDefaultView(_allRmDevices);
	        RMDevices.Filter = ShouldIncludeRmDevice;
	        // Sorts by the property path ReferencedDevice.Name on each item.
	        RMDevices.SortDescriptions.Add(new SortDescription("ReferencedDevice.Name", ListSortDirection.Ascending));
	        _groups = new ObservableCollection<XmlGroup>();
	        Groups = CollectionViewSource.GetDefaultView(_groups);

	        ViewMode = RmDevicesViewMode.TileMode;

		    // This subscription is never detached, unlike the device-list handlers that are
		    // attached only while navigated to.
		    _projectService.Groups.ListChanged += (o, e) => RefreshGroups();
	        DeleteDevices = new DelegateCommand(DeleteDeviceExecute, DeleteDeviceCanExecute);
		    EnterPassword = new AsyncCommand<RMDeviceManagementItem>(EnterPasswordExecuteAsync, EnterPasswordCanExecute, true);
		    _allRmDevices.CollectionChanged += (s, e) => RaisePropertyChanged(nameof(AllRmDevicesIsEmpty));
			SelectedDevicesInTable.CollectionChanged +=(s, e) => UpdateSelectedDevicesInTable();

		    _messenger.Register<UserChangedMessage>(this, OnUserChanged);
		    _messenger.Register<RmDeviceRemovedMessage>(this, OnRmDeviceRemoved);
		}

	    /// <summary>
	    /// Clears every flag and then sets only the table's items, so a device removed from the
	    /// table selection loses its flag; with items A, B, C and the table holding B, only B ends
	    /// up selected.
	    /// </summary>
	    public void UpdateSelectedDevicesInTable()
	    {
		    _allRmDevices.ForEach(x => x.IsSelected = false);
		    SelectedDevicesInTable.ForEach(x => x.IsSelected = true);
			// Ensure that SelectedDevices also gets updated even if no rm device directly maps to some property in "SelectedDevicesInTable"
		    RaisePropertyChanged(nameof(SelectedDevices));
		}

	    [Command]
        public virtual void OnViewUnloaded()
        {
			Log.Debug(this, nameof(OnViewUnloaded));
	        // NavigatedTo rebuilds the items, so after an unload the list stays empty until the
	        // next navigation.
	        RemoveAllDevices();
        }

		public ICommand DeleteDevices { get;  }

        private void DeleteDeviceExecute()
        {
            // Repeats the can-execute check so a direct call with no selection or without the
            // privilege does nothing.
            if (!DeleteDeviceCanExecute()) return;

	        _deleteDevicesCommand.ShowConfirmationDialogAndDeleteDevices(GetSelectedRms());
        }

        public bool DeleteDeviceCanExecute()
        {
            // Reading SelectedDevices here rebuilds the selection list as a side effect.
            return SelectedDevices.Count > 0 && _privilegeService.HasPrivilege(Privilege.CAN_MANAGE_DEVICES);
        }

	    public ICommand<RMDeviceManagementItem> EnterPassword { get; }

	    public async Task EnterPasswordExecuteAsync(RMDeviceManagementItem device)
	    {
		    // A null item or one without a referenced device returns without opening the dialog.
		    if (device?.ReferencedDevice == null) return;

		    await new OpenEnterPasswordDialogCommand(_dialogService).ExecuteAsync(device.ReferencedDevice);
	    }

	    public bool EnterPasswordCanExecute(RMDeviceManagementItem device)
	    {
		    return device != null;
	    }

		public void NavigatedTo(NavigationEventArgs e)
        {
			EnsureDependenciesAreNotNull();

			// These handlers are detached in NavigatedFrom, so the device list is tracked only
			// between the two calls.
			_projectService.Devices.ListChanged += Devices_ListChanged;
			_projectService.Devices.BeforeRemove += Devices_BeforeRemove;

			CreateRmDevices();

			RefreshGroups();

			RaisePropertyChanged();
        }

        public void NavigatedFrom(NavigationEventArgs e)
        {
			_projectService.Devices.ListChanged -= Devices_ListChanged;
			_projectService.Devices.BeforeRemove -= Devices_BeforeRemove;
        }

        public void NavigatingFrom(NavigatingEventArgs e)
        {

        }

		#region private methods

		/// <summary>
		/// Unsubscribing before the clear leaves no item still listening to its device.
		/// </summary>
		private void RemoveAllDevices()
        {
	        foreach (var rm in _allRmDevices)
	        {
		        rm.UnsubscribeToReferencedDevicePropertyChanged();
	        }
			_allRmDevices.Clear();
		}

		/// <summary>
		/// Runs before the device leaves the project list, so the matching item is found by
		/// reference; a device with no item is ignored.
		/// </summary>
		private void Devices_BeforeRemove(XmlRMDevice deletedItem)
		{
			var rmDevice = _allRmDevices.FirstOrDefault(x => x.ReferencedDevice == deletedItem);
			if (rmDevice != null)
			{
				rmDevice.UnsubscribeToReferencedDevicePropertyChanged();
				_allRmDevices.Remove(rmDevice);
			}
		}

		/// <summary>
		/// Only additions and resets are handled; removals are covered by Devices_BeforeRemove, and
		/// other change types are ignored. NewIndex points into _projectService.Devices.
		/// </summary>
		private void Devices_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                var rmDeviceManagementItem = new RMDeviceManagementItem(_projectService.Devices[e.NewIndex]);
                rmDeviceManagementItem.SubscribeToReferencedDevicePropertyChanged();
                _allRmDevices.Add(rmDeviceManagementItem);
            }
            if (e.ListChangedType == ListChangedType.Reset)
            {
                CreateRmDevices();
            }
        }

        private void CreateRmDevices()
        {
	        Log.Debug(this, "CreateRMDevices");
            // The old items are unsubscribed from their devices before they are dropped.
            RemoveAllDevices();

            foreach (var device in _projectService.Devices)
            {
				var rm = new RMDeviceManagementItem(device);
				rm.SubscribeToReferencedDevicePropertyChanged();
				_allRmDevices.Add(rm);
            }
        }

	    /// <summary>
	    /// EmptyGroup is always first, followed by the project's groups in order; two project
	    /// groups give three entries.
	    /// </summary>
	    private void RefreshGroups()
	    {
		    _groups.Clear();
		    _groups.Add(XmlGroup.EmptyGroup);
		    _projectService.Groups.ToList().ForEach(g => _groups.Add(g));
	    }

	    /// <summary>
	    /// Indicates whether the specified RM should be included in the CollectionView.
	    /// </summary>
	    private bool ShouldIncludeRmDevice(object rm)
	    {
		    var rmDeviceManagementItem = rm as RMDeviceManagementItem;
		    if (rmDeviceManagementItem == null)
			    return false;

		    return ShouldIncludeRmDevice(rmDeviceManagementItem);
	    }

	    /// <summary>
	    /// View-specific inclusion criteria. Has to be implemented by subclasses.
	    /// </summary>
	    protected abstract bool ShouldIncludeRmDevice(RMDeviceManagementItem rm);


	    private void OnUserChanged(UserChangedMessage message)
	    {
		    RaisePropertyChanged(nameof(CanAssignRmsToGroups));
	    }

        /// <summary>
        /// Clearing the table selection fires UpdateSelectedDevicesInTable, which resets every
        /// item's IsSelected flag.
        /// </summary>
        private void OnRmDeviceRemoved(RmDeviceRemovedMessage message)
        {
			//After Rmdevice removed selectedDevices list should be cleared
			SelectedDevicesInTable.Clear();
        }

	    /// <summary>
	    /// Extracts the list of selected devices from the VM.
	    /// </summary>
		private IList<XmlRMDevice> GetSelectedRms()
		{
			// ToArray takes a snapshot, so later selection changes do not alter the list handed to
			// a command.
			return SelectedDevices.Select(rm => rm.ReferencedDevice).ToArray();
		}

		private void EnsureDependenciesAreNotNull()
		{
		}
		#endregion

		#region commands

		[Command]
        public void FirmwareUpdateWizard()
        {
            // Each wizard command is resolved from the container at call time and is given the
            // selected devices only when the matching privilege is held.
            if (CanFirmwareUpdateWizard())
                IoC.Instance.Get<FirmwareUpdateWizardCommand>().Execute(GetSelectedRms().ToList());
        }

        public bool CanFirmwareUpdateWizard()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_FIRMWARE_UPDATE);
        }

        [Command]
        public void RestartWizard()
        {
			if (CanRestartWizard())
				IoC.Instance.Get<RestartWizardCommand>().Execute(GetSelectedRms().ToList());
        }

        public bool CanRestartWizard()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_CONTROL_DEVICES);
        }

        [Command]
		public void ApplyImageWizard()
		{
			if (CanApplyImageWizard())
				IoC.Instance.Get<ApplyImageWizardCommand>().Execute(GetSelectedRms().ToList());
		}

		public bool CanApplyImageWizard()
		{
			return _privilegeService.HasPrivilege(Privilege.CAN_CONTROL_DEVICES);
		}

		[Command]
		public void CaptureImageWizard()
		{
			if (CanCaptureImageWizard())
				IoC.Instance.Get<CaptureImageWizardCommand>().Execute(GetSelectedRms().ToList());
		}

		public bool CanCaptureImageWizard()
		{
			return _privilegeService.HasPrivilege(Privilege.CAN_CONTROL_DEVICES);
		}

		[Command]
        public void ShutdownWizard()
        {
			if (CanShutdownWizard())
				IoC.Instance.Get<ShutdownWizardCommand>().Execute(GetSelectedRms().ToList());
		}

        public bool CanShutdownWizard()
        {
            return _privilegeService.HasPrivilege(Privilege.CAN_CONTROL_DEVICES);
        }

        [Command]
        public void BroadcastMessage()
        {
            _broadcastMessageCommand.Execute(GetSelectedRms());
        }

        /// <summary>
        /// True only with the privilege and at least one selected device whose status is Online.
        /// </summary>
        public bool CanBroadcastMessage()
        {
            if (!_privilegeService.HasPrivilege(Privilege.CAN_CONTROL_DEVICES))
                return false;

            return SelectedDevices.Any(rmmi => rmmi.ReferencedDevice.Status == ConnectionStatus.Online);
        }

        [Command]
        public void DownloadWizard()
        {
	        if (!CanDownloadWizard()) return;
	        IoC.Instance.Get<DownloadWizardCommand>().Execute(GetSelectedRms().ToList());
        }

		public bool CanDownloadWizard()
        {
            return true;
        }

        [Command]
		public void UploadWizard()
		{
			if (CanUploadWizard())
			{
				IoC.Instance.Get<UploadWizardCommand>().Execute(GetSelectedRms().ToList());
			}
		}

		public bool CanUploadWizard()
		{
			return _privilegeService.HasPrivilege(Privilege.CAN_UPLOAD_SETTINGS);
		}

		[Command]
        public void CleanupWizard()
        {
			if (CanCleanupWizard())
				IoC.Instance.Get<CleanupWizardCommand>().Execute(GetSelectedRms().ToList());
		}

		public bool CanCleanupWizard()
		{
			return _privilegeService.HasPrivilege(Privilege.CAN_CONTROL_DEVICES);
		}

		[Command]
		public void ThemeWizard()
		{
			if (CanThemeWizard())
				IoC.Instance.Get<ThemeWizardCommand>().Execute(GetSelectedRms().ToList());
		}

		public bool CanThemeWizard()
		{
			return _privilegeService.HasPrivilege(Privilege.CAN_UPLOAD_SETTINGS);
		}

		#endregion commands

		[Command]
        public void NavigateToRm(RMDeviceManagementItem device)
        {
            // A null item is ignored; otherwise the request goes out on the messenger for
            // whichever receiver handles navigation.
            if (device == null) return;
            _messenger.Send(new RmNavigationRequestedMessage {RmDevice = device.ReferencedDevice});
        }

		#region creation

		/// <summary>
		/// Every dependency is resolved once per instance and kept in the fields above.
		/// </summary>
		private void PopulateDependencies()
	    {
			_projectService = IoC.Instance.Get<ProjectService>();
		    _messenger = IoC.Instance.Get<IMessenger>();
		    _privilegeService = IoC.Instance.Get<PrivilegeService>();
		    _dialogService = IoC.Instance.Get<IDialogService>();
		    _deleteDevicesCommand = IoC.Instance.Get<DeleteDevicesCommand>();
		    _broadcastMessageCommand = IoC.Instance.Get<BroadcastMessageCommand>();
	    }

		private void EnsureDependenciesNotNull()
		{
		}

		#endregion

		#region Debug
		public bool IsDebugMode => false;
        #endregion
    }
}
