/*
 * Main window view model that tracks one project's file name, dirty state and whether it has been
 * saved to disk, and drives new, open, save and save-as through ProjectService and the load
 * command. Dirtiness flows in through the messenger: list changes on the project's groups and
 * devices send ProjectDirtyMessage, and the handler sets IsProjectDirty, which refreshes the title
 * text and the Save command. A ProjectLoadedMessage marks a loaded file as clean and persistent.
 * View services are looked up from the attached view, so commands needing them work only after
 * OnViewLoaded, and the single devices view is navigated to at that point.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using VisuNetCC4.Commands;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Extensions;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Infrastructure.Messages;
using VisuNetCC4.Interfaces;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Services;
using VisuNetCC4.Views.RMDevices;
using VisuNetCC4.Views.UserManagement;

namespace VisuNetCC4.Views.Main
{
    /// <summary>
    /// Provides the data (view model) for the Main view.
    /// </summary>
    [POCOViewModel]
    public partial class MainWindowViewModel : ViewModelBase
    {
        #region Fields
		
        /// <summary>
        /// Display name while the project has no file; IsProjectPersistent stays false in that
        /// state, so it is never used as a save path.
        /// </summary>
        private const string PROJECT_NEW_DOCUMENT = "New Document";

        private readonly IMessenger _messenger;
        private readonly ProjectService _projectService;
        private readonly PrivilegeService _privilegeService;
        private readonly ILastProjectService _lastProjectService;
        private readonly LoadProjectCommand _loadProjectCommand;
        private readonly ChangeUserCommand _changeUserCommand;

        /// <summary>
        /// Starts at 150 pixels, the same height ShowActionHistory restores, and above the 20-pixel
        /// threshold, so the hide button shows first.
        /// </summary>
        private GridLength actionHistoryHeight = new GridLength(150, GridUnitType.Pixel);

        /// <summary>
        /// Taken from the IoC container instead of being passed to Create like the other services.
        /// </summary>
        private IActionService actionService;

        /// <summary>
        /// Default Visible, matching the initial 150-pixel height; the show button starts
        /// Collapsed.
        /// </summary>
        private Visibility hideActionHistoryVisibility;
        private Visibility showActionHistoryVisibility = Visibility.Collapsed;

        private INavigationService navigationService;
        private IOpenFileDialogService openFileDialogService;
        private ISaveFileDialogService saveFileDialogService;
        private IMessageBoxService messageBoxService;

        private ViewViewModelItem selectedViewModel;

        private bool isProjectDirty;
        /// <summary>
        /// Holds the full path once the project is saved or loaded, which SaveProject reuses as the
        /// target file.
        /// </summary>
        private string projectFileName = PROJECT_NEW_DOCUMENT;
        private bool isProjectPersistent;

        #endregion Fields

        #region Constructors & Factory

        /// <summary>
        /// Factory method to create the view model with dependency injection
        /// </summary>
        public static MainWindowViewModel Create(
            IMessenger messenger,
            ProjectService projectService,
            ILastProjectService lastProjectService,
            PrivilegeService privilegeService,
            LoadProjectCommand loadProjectCommand,
            ChangeUserCommand changeUserCommand)
        {
            // ViewModelSource builds a generated subclass that turns each [Command] method into a
            // command and pairs it with a Can method of the same name, such as CanSaveProject for
            // SaveProject.
            return ViewModelSource.Create(() => 
                new MainWindowViewModel(messenger, projectService, lastProjectService, privilegeService, loadProjectCommand, changeUserCommand));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindowViewModel"/> class.
        /// </summary>
        protected MainWindowViewModel(
            IMessenger messenger,
            ProjectService projectService,
            ILastProjectService lastProjectService,
            PrivilegeService privilegeService,
            LoadProjectCommand loadProjectCommand,
            ChangeUserCommand changeUserCommand)
        {
            // In the designer no services are wired, so fields and Items stay null.
            if (IsInDesignMode)
            {
                return;
            }

            _messenger = messenger;
            _privilegeService = privilegeService;

            _projectService = projectService;
            _lastProjectService = lastProjectService;
            _loadProjectCommand = loadProjectCommand;
            _changeUserCommand = changeUserCommand;

            Items = new ObservableCollection<ViewViewModelItem>
            {
                new ViewViewModelItem
                {
                    View = "RMDevicesView",
                    ViewModel = RmDevicesViewModel.Create()
                }
            };

            // Handlers are attached before StartNewProject so the lists it sets up are the ones
            // watched.
            _projectService.Groups.ListChanged += Groups_ListChanged;
            _projectService.Devices.ListChanged += Devices_ListChanged;
          
            // ProjectService sets its internal Groups and Devices, therefore we should use those, no others
            _projectService.StartNewProject();

            // Messenger registration comes after StartNewProject, so a ProjectDirtyMessage sent
            // while the empty project is set up reaches no handler here and the new project starts
            // clean.
            actionService = IoC.Instance.Get<IActionService>();
            ClearActionHistoryCommand = new DelegateCommand(ClearActionHistoryCommandExecute);

            messenger.Register<ProjectDirtyMessage>(this, OnIsProjectDirtyReceived);
            messenger.Register<ProjectLoadedMessage>(this, OnProjectLoaded);
            messenger.Register<UserChangedMessage>(this, OnUserChanged);
        }

        #endregion Constructors & Factory

        #region Properties

        /// <summary>
        /// This creates and gets an instance of the ViewService that implements 
        /// <see cref="INavigationService"/>. It will always retrieve the same object
        /// on a loaded View.
        /// </summary>
        protected INavigationService NavigationService
        {
            get
            {
                if (navigationService == null)
                {
                    // Looked up by key, so the view must declare a navigation service with that
                    // name; the result is cached until OnViewUnloaded clears it.
                    navigationService = GetService<INavigationService>(
                                              "frameNavigationService");
                }
                return navigationService;
            }
        }

        protected IOpenFileDialogService OpenFileDialogService
        {
            get
            {
                if (openFileDialogService == null)
                {
                    openFileDialogService = GetService<IOpenFileDialogService>();
                }
                return openFileDialogService;
            }
        }

        protected ISaveFileDialogService SaveFileDialogService
        {
            get
            {
                if (saveFileDialogService == null)
                {
                    saveFileDialogService = GetService<ISaveFileDialogService>();
                }
                return saveFileDialogService;
            }
        }

        protected IMessageBoxService MessageBoxService
        {
            get
            {
                if (messageBoxService == null)
                {
                    messageBoxService = GetService<IMessageBoxService>();
                }
                return messageBoxService;
            }
        }

        protected IDialogService DialogService
        {
            // Not cached: every access asks the view for the service again.
            get { return GetService<IDialogService>("dialogService"); }
        }

        protected IDialogService DialogServiceResizable
        {
            get { return GetService<IDialogService>("dialogServiceResizable"); }
        }

        public ObservableCollection<ViewViewModelItem> Items { get; set; }

        /// <summary>
        /// Selected Device
        /// </summary>
        public ViewViewModelItem SelectedViewModel
        {
            get { return selectedViewModel; }
            set
            {
                if (selectedViewModel != value)
                {
                    // Navigation only happens when the selection actually changes; assigning the
                    // same item again does nothing.
                    SetProperty(ref selectedViewModel, value, () => SelectedViewModel);
                    NavigationService.Navigate(value.View, value.ViewModel, null, this, false);
                }
            }
        }

        /// <summary>
        /// Height of Action History bar at the bottom of the window
        /// </summary>
        public GridLength ActionHistoryHeight
        {
            get { return actionHistoryHeight; }

            set
            {
                SetProperty(ref actionHistoryHeight, value, "ActionHistoryHeight");
                // 20 pixels is the collapsed height HideActionHistory uses. Dragging the bar to
                // 150 shows the hide button; dragging it to 20 or less shows the show button.
                if (value.Value > 20)
                {
                    ShowActionHistoryVisibility = Visibility.Collapsed;
                    HideActionHistoryVisibility = Visibility.Visible;
                }
                else
                {
                    ShowActionHistoryVisibility = Visibility.Visible;
                    HideActionHistoryVisibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Visibility of Button to hide Action History bar at the bottom of the window
        /// </summary>
        public Visibility HideActionHistoryVisibility
        {
            get { return hideActionHistoryVisibility; }

            set
            {
                SetProperty(ref hideActionHistoryVisibility, value, "HideActionHistoryVisibility");
            }
        }

        /// <summary>
        /// Visibility of Button to show Action History bar at the bottom of the window
        /// </summary>
        public Visibility ShowActionHistoryVisibility
        {
            get { return showActionHistoryVisibility; }

            set
            {
                SetProperty(ref showActionHistoryVisibility, value, "ShowActionHistoryVisibility");
            }
        }

        /// <summary>
        /// Version number of the application
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public virtual string Version
        {
            get
            {
                // The four-part assembly version, formatted as major.minor.build.revision.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public string ProjectNameAndStatus
        {
            get
            {
                // A dirty project's name gets a trailing asterisk, so a file plant.vcc shows as
                // plant.vcc*.
                if (isProjectDirty)
                    return ProjectFileName + "*";
                return ProjectFileName;
            }
        }

        /// <summary>
        /// Is the project in need of a save?
        /// </summary>
        public bool IsProjectDirty
        {
            get
            {
                return isProjectDirty;
            }

            set
            {
                if (isProjectDirty != value)
                {
                    SetProperty(ref isProjectDirty, value, () => IsProjectDirty);
                    RaisePropertyChanged(() => ProjectNameAndStatus);
                    // Makes the generated Save command re-query CanSaveProject, so its enabled
                    // state follows the dirty flag.
                    RaiseCanExecuteChanged(() => SaveProject());
                }
            }
        }

        public bool IsProjectPersistent
        {
            get
            {
                return isProjectPersistent;
            }

            set
            {
                if (isProjectPersistent != value)
                {
                    SetProperty(ref isProjectPersistent, value, () => IsProjectPersistent);
                    RaisePropertyChanged(() => ProjectNameAndStatus);
                    RaiseCanExecuteChanged(() => SaveProject());
                }
            }
        }

        public string ProjectFileName
        {
            get
            {
                return projectFileName;
            }

            set
            {
                if (projectFileName != value)
                {
                    SetProperty(ref projectFileName, value, () => ProjectFileName);
                    RaisePropertyChanged(() => ProjectNameAndStatus);
                    RaiseCanExecuteChanged(() => SaveProject());
                }
            }
        }

        public string CurrentUserName
        {
            get
            {
                // Read from the project service on each query; OnProjectLoaded and OnUserChanged
                // raise its change so bindings refresh.
                return _projectService.CurrentUser.UserName; 
            }
        }

        public ICommand ChangeOwnPasswordDialog { get; private set; }

        public ICommand ClearActionHistoryCommand { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// This method is called when the view bound to this view model has been loaded.
        /// </summary>
        public void OnViewLoaded()
        {
            // Built here rather than in the constructor because it takes DialogService, which is
            // looked up from the attached view.
            SetUpChangeOwnPasswordDialogCommand();
            // The devices view is the only one, so it is shown as soon as its frame exists.
            SelectedViewModel = Items[0];
        }

        /// <summary>
        /// This method is called when the view bound to this view model has been unloaded.
        /// </summary>
        public void OnViewUnloaded()
        {
            // Drops the cached navigation service so the next load fetches the one from the new
            // view instead of reusing a service tied to the unloaded view.
            navigationService = null;
        }

        /// <summary>
        /// Called when the view belonging to this view model is closing.
        /// </summary>
        /// <returns>
        /// True if the view should abort closing due to unsaved changes.
        /// </returns>
        public bool OnViewClosing()
        {
            if (isProjectDirty)
            {
                var result = MessageBoxService.ShowMessage(Strings.MessageBox_Save_Text, Strings.MessageBox_Quit_Title, MessageButton.YesNoCancel, MessageIcon.Question);
                // Yes saves and keeps the window open if the project is still dirty afterwards; No
                // closes without saving; Cancel aborts. Any other result also lets the window
                // close.
                switch (result)
                {
                    case MessageResult.Yes:
                        // If saving is cancelled or fails, the project is still dirty and the
                        // window stays open.
                        SaveProject();
                        return IsProjectDirty;
                    case MessageResult.No:
                        return false; //No, don't save
                    case MessageResult.Cancel:
                        return true; //Yes, cancel, don't exit
                }
            }
            return false;
        }

        /// <summary>
        /// Hides the docking bar containing the action history.
        /// </summary>
        [Command]
        public void HideActionHistory()
        {
            ActionHistoryHeight = new GridLength(20, GridUnitType.Pixel);
            HideActionHistoryVisibility = Visibility.Collapsed;
            ShowActionHistoryVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the docking bar containing the action history.
        /// </summary>
        [Command]
        public void ShowActionHistory()
        {
            ActionHistoryHeight = new GridLength(150, GridUnitType.Pixel);
            ShowActionHistoryVisibility = Visibility.Collapsed;
            HideActionHistoryVisibility = Visibility.Visible;
        }
     
        [Command]
        public void NewProject()
        {
            // Same save prompt as closing; only Yes followed by a successful save, or No, lets the
            // new project replace the current one.
            if (IsProjectDirty)
            {
                var result = MessageBoxService.ShowMessage(Strings.MessageBox_Save_Text, Strings.MessageBox_NewProject_Title, MessageButton.YesNoCancel, MessageIcon.Question);
                switch (result)
                {
                    case MessageResult.Yes:
                        // A cancelled or failed save keeps the project.
                        SaveProject();
                        if (IsProjectDirty)
                        {
                            return;
                        }
                        break;
                    case MessageResult.No:
                        break; //No, don't save
                    case MessageResult.Cancel:
                        return; //Yes, cancel, don't exit
                }
            }
            // The flags are reset after StartNewProject, so any dirty message it triggers is
            // overridden and the new project starts clean.
            _projectService.StartNewProject();
            ProjectFileName = PROJECT_NEW_DOCUMENT;
            IsProjectPersistent = false;
            IsProjectDirty = false;
            // The new project has no file, so the remembered last project is forgotten.
            _lastProjectService.Clear();
        }

        [Command]
        public void OpenProject()
        {
            OpenFileDialogService.Filter = "VisuNet CC Project Files (*.vcc)|*.vcc|All files (*.*)|*.*";
            // ShowDialog returns true only when the user confirms a file.
            if (OpenFileDialogService.ShowDialog())
            {
                FileInfo file = new FileInfo(OpenFileDialogService.File.GetFullName());

                // Load failures are caught, logged and shown here; LoadProjectByFileName does not
                // catch, so its callers receive the exception.
                try
                {
                    LoadProject(file);
                }
                catch (Exception e)
                {
                    var message = string.Format("Could not load project from file '{0}'{1}{2}", file.Name, Environment.NewLine, e);
                    Log.Error(this, message);
                    MessageBoxService.ShowMessage(message, "Error loading project", MessageButton.OK, MessageIcon.Error);
                }
            }
        }

        public void LoadProjectByFileName(string filePath)
        {
            LoadProject(new FileInfo(filePath));
        }

        public void LoadProject(FileInfo file)
        {
            // File name and the dirty and persistent flags are not set here; they change in
            // OnProjectLoaded when a ProjectLoadedMessage arrives.
            _loadProjectCommand.LoadProject(file);
        }

        public bool CanOpenProject()
        {
            return true;
        }

        [Command]
        public void SaveProject()
        {
            // A project without a file goes through Save As. This path serves OnViewClosing and
            // NewProject, because the Save command itself is disabled until the project is
            // persistent.
            if (! IsProjectPersistent)
            {
                SaveAsProject();
                return;
            }

            SaveProjectFile(new FileInfo(ProjectFileName));
        }

        public bool CanSaveProject()
        {
            // True only for a dirty project that already has a file; a brand-new document must use
            // Save As.
            return IsProjectDirty && IsProjectPersistent;
        }

        [Command]
        public void SaveAsProject()
        {

            // A cancelled dialog changes nothing, so the project stays dirty and a caller such as
            // OnViewClosing keeps the window open.
            if (SaveFileDialogService.ShowDialog())
            {
                SaveProjectFile(new FileInfo(SaveFileDialogService.File.GetFullName()));
            }

            return;
        }

        [Command]
        public void ChangeUser()
        {
            _changeUserCommand.ShowDialogAndChangeUsers();
        }

        [Command]
        public void EditUsers() 
        {
            new EditUsersHelper(_messenger, MessageBoxService, _projectService, _privilegeService, DialogServiceResizable)
                .ShowDialogAndUpdateUsers();
        }

        public bool CanEditUsers()
        {
            // Queried whenever the generated EditUsers command evaluates whether it can run.
            return _privilegeService.HasPrivilege(Privilege.CAN_EDIT_USERS); 
        }

        #endregion Methods

        #region Event Handlers & Messaging

        private void ClearActionHistoryCommandExecute()
        {
            actionService.ClearFinishedTasks();
        }

        private void Devices_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Only adding, removing or resetting devices marks the project dirty; ItemChanged and
            // other change types do not.
            if (e.ListChangedType == ListChangedType.ItemAdded ||
                e.ListChangedType == ListChangedType.ItemDeleted ||
                e.ListChangedType == ListChangedType.Reset)
            { 
                _messenger.Send(new ProjectDirtyMessage());
            }
        }

        private void Groups_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Any change type on the groups list marks the project dirty.
            _messenger.Send(new ProjectDirtyMessage());
        }

        private void OnIsProjectDirtyReceived(ProjectDirtyMessage message)
        {
            Log.Debug(this, "OnIsProjectDirtyReceived");
            // Any sender of ProjectDirtyMessage ends up here, including the two list handlers
            // above.
            IsProjectDirty = true;
        }

        private void OnProjectLoaded(ProjectLoadedMessage message)
        {
            // The loaded file's full name becomes the save target, and the project is marked clean
            // and persistent.
            ProjectFileName = message.FullName;
            IsProjectDirty = false;
            IsProjectPersistent = true;
            RaisePropertyChanged(() => CurrentUserName);
        }

        private void OnUserChanged(UserChangedMessage message)
        {
            RaisePropertyChanged(() => CurrentUserName);
        }

        #endregion Event Handlers & Messaging

        #region Private Methods

        private void SaveProjectFile(FileInfo file)
        {
            try
            { 
                // The warning is informational only; the save continues after the message box
                // closes.
                WarnUserIfAdministratorAccountHasNoPasswordSet();

                // The file name and flags are updated only after this call returns, so a failed
                // save leaves the project dirty and at its previous path.
                _projectService.SaveCurrentProjectToFile(file);
                ProjectFileName = file.FullName;
                IsProjectDirty = false;
                IsProjectPersistent = true;
            }
            catch (Exception e)
            {
                var message = string.Format("Could not save project from file '{0}'{1}{2}", file.Name, Environment.NewLine, e);
                Log.Error(this, message);
                MessageBoxService.ShowMessage(message, "Error saving project", MessageButton.OK, MessageIcon.Error);
            }
        }

        private void WarnUserIfAdministratorAccountHasNoPasswordSet()
        {
            if (!_projectService.AdministratorUserHasPassword)
            {
                MessageBoxService.ShowMessage("No administrator password is set.  You can set the administrator's password in the edit users dialog.", "Warning", MessageButton.OK, MessageIcon.Warning);
            }
        }

        private void SetUpChangeOwnPasswordDialogCommand()
        {
            // Rebuilt on every view load and announced by the property change, since the command
            // holds the DialogService of the current view.
            ChangeOwnPasswordDialog = new ChangeOwnPasswordCommand(_messenger, DialogService, _projectService);
            RaisePropertyChanged(() => ChangeOwnPasswordDialog);
        }

        #endregion Private Methods
		
		/// <summary>
		/// Pairs a view name used as the navigation target with the view model instance that is
		/// passed along to it.
		/// </summary>
		public class ViewViewModelItem
        {
            public string View { get; set; }
            public NavigationViewModelBase ViewModel { get; set; }
        }
    }
}
