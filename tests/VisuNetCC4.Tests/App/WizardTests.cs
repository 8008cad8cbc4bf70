/*
 * Drives each action wizard from its first page to the tasks it creates. A test builds a
 * TestWizard over an action model, shows a page through the shared FakeWizardService, sets the
 * page's choice and presses Next, then runs the model's tasks on a fake maintenance channel and
 * checks step titles, statuses, channel calls and the task message. The constructor binds one
 * ProjectService, one locator, a factory-reset state and the test's ActionService into the shared
 * IoC kernel, so pages and tasks resolve the same instances the test inspects. The last two tests
 * cover the wizard's page list and navigation, and no action runs in them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Interfaces;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Services;
using VisuNetCC4.Tests.Communication;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetCC4.Wizards;
using VisuNetCC4.Wizards.Cleanup.Models;
using VisuNetCC4.Wizards.Convert.Models;
using VisuNetCC4.Wizards.Download.Models;
using VisuNetCC4.Wizards.FirmwareUpdate.Models;
using VisuNetCC4.Wizards.FirmwareUpdate.Pages;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Pages;
using VisuNetCC4.Wizards.General.Tasks;
using VisuNetCC4.Wizards.Restart.Models;
using VisuNetCC4.Wizards.Restart.Pages;
using VisuNetCC4.Wizards.Shutdown.Models;
using VisuNetCC4.Wizards.Theme.Models;
using VisuNetCC4.Wizards.Theme.Pages;
using VisuNetCC4.Wizards.Upload.Models;
using VisuNetLanroLin4ServiceClient.Interfaces;
using VisuNetServiceContracts;
using Xunit;
using static VisuNetCC4.Tests.App.FakeDevice;

namespace VisuNetCC4.Tests.App
{
    /// <summary>
    /// The wizards of the device view and the device lists, from the choices on their pages to the
    /// tasks in the program's action service and what the tasks report there. The wizards' own
    /// view models list their page views (WPF), which Mono cannot load, so a wizard here lists the
    /// page view models instead; the pages, action models, tasks and steps are the program's. Mono's
    /// WCF cannot open a channel, so the tasks run their steps on a fake maintenance channel, and
    /// the device service is given a fake regular channel. No device has a valid licence here.
    /// </summary>
    [Collection("App")]
    public class WizardTests
    {
        /// <summary>
        /// Bound as IActionService in the constructor, so a page that queues tasks adds them here
        /// and the tests read ActionTasks from this instance.
        /// </summary>
        private readonly ActionService actions = new ActionService();
        /// <summary>
        /// Handed to Connect, which gives a device's service its fake regular channel; the same
        /// instance is bound in IoC, so tasks that look up a device's service reach those channels.
        /// </summary>
        private readonly RmDeviceServiceLocator locator;
        /// <summary>
        /// Registered into every wizard by Wizard(). Show returns the page it displays, the
        /// navigation test sets Current on it, and Shown records what was displayed.
        /// </summary>
        private readonly FakeWizardService wizardService = new FakeWizardService();

        /// <summary>
        /// Tests in the App collection run one after another, so the bindings made by each test
        /// instance hold for its own test.
        /// </summary>
        public WizardTests()
        {
            var messenger = new Messenger();
            var projectService = new ProjectService(messenger, new LastProjectService(), new PrivilegeService(messenger));
            locator = new RmDeviceServiceLocator(messenger, projectService);
            // ToMethod hands back the same captured instance on every resolve, so any code that
            // resolves ProjectService sees the project started below.
            IoC.Instance.Kernel.Bind<ProjectService>().ToMethod(context => projectService);
            IoC.Instance.Kernel.Bind<RmDeviceServiceLocator>().ToMethod(context => locator);
            IoC.Instance.Kernel.Bind<IFactoryResetStateService>().ToMethod(context => new RmDeviceServiceTests.FactoryResetState());
            IoC.Instance.Kernel.Bind<IActionService>().ToMethod(context => actions);
            // Runs only after every binding is in place.
            projectService.StartNewProject();
        }

        [Fact]
        public async Task UploadQueuesOneTaskPerDeviceThatUploadsInMaintenanceModeOnlyWithALicence()
        {
            var devices = new List<XmlRMDevice> { Device(), Device() };
            var wizard = Wizard(new ActionUploadModel(devices, "Upload Settings"), typeof(SummaryPageViewModel), typeof(TaskRunnerPageViewModel));
            var channel = MaintenanceChannel();

            var runner = wizardService.Show(wizard, new TaskRunnerPageViewModel());
            // Unloaded and then loaded again, so the page appears a second time after Show.
            runner.UnloadedCommand.Execute(null);
            runner.LoadedCommand.Execute(null);
            var task = (ActionTask)actions.ActionTasks[0];
            // Only the first device's task runs; the second keeps the Queued status that is
            // checked below.
            await task.RunStepsAsync(channel.Channel, null, CancellationToken.None);

            // Shown again, the page queues nothing more.
            Assert.Equal(devices.Select(d => d.Name), actions.ActionTasks.Select(t => t.Name));
            Assert.Equal(actions.ActionTasks, runner.ActionTasks);
            Assert.Equal(("Upload Settings", ActionTaskStatus.Queued), (actions.ActionTasks[1].ActionType, actions.ActionTasks[1].ActionTaskStatus));
            // Maintenance mode is entered and left around the steps even though the licence check
            // fails the upload, so the channel records only these two calls.
            Assert.Equal(new[] { "EnterMaintenanceModeAsync", "LeaveMaintenanceModeAsync" }, channel.Calls);
            Assert.Equal(new[] { "Upload", "Update VisuNet CC" }, task.Steps.Select(s => s.Title));
            Assert.Equal(ActionTaskStatus.Failed, task.ActionTaskStatus);
            // The message's lines are the action type, then the failure that names the first
            // device's host.
            Assert.Equal(new[] { "Upload Settings", "Upload Failed, Device has no valid CC license " + devices[0].HostName }, Lines(task.Message));
        }

        [Fact]
        public async Task DownloadReplacesTheProjectSettingsWithTheDevicesOrFails()
        {
            var device = Device();
            // Marked dirty so the assertions show that a successful download clears the flag.
            device.IsDirty = true;
            // Only this device's regular channel answers GetLanroLinInformationAsync; the second
            // device gets no channel and cannot be reached.
            Connect(locator, device, "2.4").Answer("GetLanroLinInformationAsync", args => Task.FromResult(Settings()));
            var unreachable = Device();
            // Kept so the test can show that a failed download leaves the device's offline data
            // object in place.
            var kept = unreachable.OfflineData;
            var model = new ActionDownloadModel(new List<XmlRMDevice> { device, unreachable }, "Download Settings");
            // Has no answers, and the empty Calls list shows that download never uses the
            // maintenance channel.
            var channel = new FakeChannel<ILanroLin4MaintenanceServiceClient>();

            var tasks = model.CreateActionTasks().Cast<ActionTask>().ToList();
            await tasks[0].RunStepsAsync(channel.Channel, null, CancellationToken.None);
            await tasks[1].RunStepsAsync(channel.Channel, null, CancellationToken.None);

            Assert.Empty(channel.Calls);
            Assert.Equal((ActionTaskStatus.Succeeded, 100.0, "Download Settings"), (tasks[0].ActionTaskStatus, tasks[0].Progress, tasks[0].Message));
            // LastServiceVersion takes the 2.4 the device reported, while UpdatedServiceVersion is
            // 2.5.
            Assert.Equal(("2.4", "2.5"), (device.OfflineData.LastServiceVersion, device.OfflineData.UpdatedServiceVersion));
            Assert.False(device.IsDirty);
            Assert.Equal(ActionTaskStatus.Failed, tasks[1].ActionTaskStatus);
            Assert.Equal(new[] { "Download Settings", Strings.MaintenanceStep_DownloadSettingsNoData }, Lines(tasks[1].Message));
            Assert.Same(kept, unreachable.OfflineData);
        }

        [Fact]
        public async Task FirmwareUpdateTakesTheChosenFileAndStopsAtTheFirstFailingStep()
        {
            var device = Device();
            var model = new ActionFirmwareUpdateModel(new List<XmlRMDevice> { device }, "Firmware Update");
            var wizard = Wizard(model, typeof(SelectFirmwareFilePageViewModel), typeof(SummaryPageViewModel), typeof(TaskRunnerPageViewModel));
            // A real temporary file for the page to accept; it is deleted right after Next, once
            // the model holds the path.
            var file = Path.GetTempFileName();
            var channel = MaintenanceChannel();

            var page = wizardService.Show(wizard, new SelectFirmwareFilePageViewModel());
            // Read before any path is chosen: Next stays disabled until the page has a firmware
            // file.
            var withoutFile = wizard.NextCommand.CanExecute(null);
            page.FirmwareUpdatePath = file;
            wizard.NextCommand.Execute(null);
            File.Delete(file);
            var task = (ActionTask)model.CreateActionTasks().Single();
            await task.RunStepsAsync(channel.Channel, null, CancellationToken.None);

            Assert.False(withoutFile);
            // FirmwareUpdateFilePath is not a string; GetFullName returns the chosen path so it
            // can be compared.
            Assert.Equal(file, model.FirmwareUpdateFilePath.GetFullName());
            Assert.Equal(new[] { "Remove Old Firmware", "Transfer File", "Perform Update" }, task.Steps.Select(s => s.Title));
            // The first step fails on the licence check and the other two stay Waiting, so the run
            // stops at the first failure.
            Assert.Equal((ActionStepStatus.Failed, ActionStepStatus.Waiting, ActionStepStatus.Waiting), (task.Steps[0].Status, task.Steps[1].Status, task.Steps[2].Status));
            Assert.Equal(new[] { "EnterMaintenanceModeAsync", "LeaveMaintenanceModeAsync" }, channel.Calls);
            // One step of three is counted even though it failed: 100 / 3, about 33.3.
            Assert.Equal((ActionTaskStatus.Failed, 100.0 / 3), (task.ActionTaskStatus, task.Progress));
            Assert.Equal(new[] { "Remove old Firmware File.", "Firmware Update Failed, Device has no valid CC license " + device.HostName }, Lines(task.Message));
        }

        [Fact]
        public async Task RestartTakesTheWriteProtectionChoiceAndCallsNoDeviceWithoutALicence()
        {
            var device = Device();
            var model = new ActionRestartModel(new List<XmlRMDevice> { device }, "Restart");
            var wizard = Wizard(model, typeof(SelectRestartOptionPageViewModel), typeof(SummaryPageViewModel), typeof(TaskRunnerPageViewModel));
            // Answers the restart call with true, so any call that reached the channel would
            // succeed; the empty Calls list then shows the licence check stops the step first.
            var channel = new FakeChannel<ILanroLin4MaintenanceServiceClient>()
                .Answer("SetWriteFilterAndRestartDeviceAsync", args => Task.FromResult(true));

            var page = wizardService.Show(wizard, new SelectRestartOptionPageViewModel());
            // Read before the change: the page opens on DontModify.
            var shown = page.RestartOption;
            page.RestartOption = SelectRestartOptionEnum.Protect;
            wizard.NextCommand.Execute(null);
            var task = (ActionTask)model.CreateActionTasks().Single();
            await task.RunStepsAsync(channel.Channel, null, CancellationToken.None);

            Assert.Equal(SelectRestartOptionEnum.DontModify, shown);
            // Next copies the option into the model, and Details carries its description.
            Assert.Equal((SelectRestartOptionEnum.Protect, "Turn write protection on"), (model.RestartOption, model.Details));
            Assert.Equal(Enums.ActionOptions_Restart, task.Steps.Single().Title);
            // No maintenance mode for a restart, and no call behind the licence check.
            Assert.Empty(channel.Calls);
            Assert.Equal(ActionTaskStatus.Failed, task.ActionTaskStatus);
            Assert.Equal(new[] { "Restart Device", "Restart Failed, Device has no valid CC license " + device.HostName }, Lines(task.Message));
        }

        /// <summary>
        /// The task opens the maintenance channel itself here, which Mono cannot (its metadata
        /// exchange is missing), so the channel fails and the task reports why.
        /// </summary>
        [Fact]
        public void ShutdownQueuedInTheActionServiceRunsInTheBackgroundAndAFailedChannelFailsIt()
        {
            var device = Device();
            var wizard = Wizard(new ActionShutdownModel(new List<XmlRMDevice> { device }, "Shut Down"), typeof(SummaryPageViewModel), typeof(TaskRunnerPageViewModel));

            // Showing the runner page queues the task. It is not run by hand here but by the
            // background thread started next.
            wizardService.Show(wizard, new TaskRunnerPageViewModel());
            actions.StartActionBackgroundThread();
            var task = actions.ActionTasks.Single();
            var watch = Stopwatch.StartNew();
            // Polls every 20 ms for up to 10 s; if time runs out, the assertions after the loop
            // fail the test.
            while (task.ActionTaskStatus != ActionTaskStatus.Failed && watch.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(20);
            }

            Assert.Equal(ActionTaskStatus.Failed, task.ActionTaskStatus);
            // A single message line, unlike the two-line messages of tasks that fail inside a
            // step.
            Assert.Single(Lines(task.Message));
            Assert.NotEmpty(task.StartTime);
            // The only step never starts, because the channel fails before any step runs.
            Assert.Equal(ActionStepStatus.Waiting, task.Steps.Single().Status);
        }

        [Fact]
        public async Task CleanupRunsOnTheChosenDevicesAndReportsTheDevicesRefusal()
        {
            var device = Device();
            var busy = Device();
            // Version 2.3 with no connection; the page reports that it does not support cleanup,
            // and the test leaves it unchosen.
            var older = Device("2.3");
            Connect(locator, device, "2.4").Answer("StartCleanup", args => Task.FromResult(string.Empty));
            // A non-empty answer is the device's refusal and becomes the failure text.
            Connect(locator, busy, "2.4").Answer("StartCleanup", args => Task.FromResult("Cleanup is already running."));
            var model = new ActionCleanupModel(new List<XmlRMDevice> { device, older, busy }, "Cleanup");
            var wizard = Wizard(model, typeof(SelectTargetDevicePageViewModel), typeof(SummaryPageViewModel), typeof(TaskRunnerPageViewModel));

            var page = wizardService.Show(wizard, new SelectTargetDevicePageViewModel());
            // Read with nothing chosen: Next stays disabled until at least one device is selected.
            var withoutChoice = wizard.NextCommand.CanExecute(null);
            page.SelectedDevices.Add(page.Devices[0]);
            page.SelectedDevices.Add(page.Devices[2]);
            // Next narrows model.Devices to the chosen devices, in the page's order.
            wizard.NextCommand.Execute(null);
            var tasks = model.CreateActionTasks().Cast<ActionTask>().ToList();
            foreach (var task in tasks)
            {
                // Each task gets its own unanswered maintenance channel, because cleanup goes
                // through the regular channels that Connect set up.
                await task.RunStepsAsync(new FakeChannel<ILanroLin4MaintenanceServiceClient>().Channel, null, CancellationToken.None);
            }

            Assert.Equal(new[] { true, false, true }, page.Devices.Select(d => d.CleanupSupported));
            Assert.False(withoutChoice);
            Assert.Equal(new[] { device, busy }, model.Devices);
            Assert.Equal((ActionTaskStatus.Succeeded, ActionTaskStatus.Failed), (tasks[0].ActionTaskStatus, tasks[1].ActionTaskStatus));
            Assert.Equal(new[] { "Start Cleanup", "Cleanup Failed: Cleanup is already running." }, Lines(tasks[1].Message));
        }

        [Fact]
        public async Task ConvertRebuildsTheSettingsForTheDevicesVersionWithTheChosenLicences()
        {
            var device = Device("2.5");
            // The device's existing licence, which the model offers as its starting list.
            device.OfflineData.ShellInformationData.LicenseKeys = new[] { "KEY-1" };
            Connect(locator, device, "2.5").Answer("GetLanroLinInformationAsync", args => Task.FromResult(Settings()));
            var model = new ActionConvertModel(new List<XmlRMDevice> { device }, "Convert Settings");

            // Copied before the add, to show that the model's initial licences come from the
            // device.
            var licences = model.Licenses.ToList();
            // A licence added to the model is written into the device's settings by the task.
            model.Licenses.Add("KEY-2");
            var task = (ActionTask)model.CreateActionTasks().Single();
            await task.RunStepsAsync(new FakeChannel<ILanroLin4MaintenanceServiceClient>().Channel, null, CancellationToken.None);

            Assert.Equal(new[] { "KEY-1" }, licences);
            Assert.Equal(new[] { "Added: Option to Auto Logout the user", "Added: Custom Wallpaper and Logo" }, model.ChangeLog);
            Assert.Equal((ActionTaskStatus.Succeeded, "Convert Settings"), (task.ActionTaskStatus, task.Message));
            Assert.Equal(("2.5", "2.5"), (device.OfflineData.LastServiceVersion, device.OfflineData.UpdatedServiceVersion));
            Assert.Equal(new[] { "KEY-1", "KEY-2" }, device.OfflineData.ShellInformationData.LicenseKeys);
            // The rebuilt settings carry a theme.
            Assert.NotNull(device.OfflineData.ShellInformationData.Theme);
        }

        [Fact]
        public async Task ThemeTakesTheChosenImagesTransfersNoneForTheDefaultsAndUploadsOnlyWithALicence()
        {
            var device = Device();
            // Starts with a chosen logo file, so both the page's first display and the default
            // command can be checked.
            var model = new ActionThemeModel(new List<XmlRMDevice> { device }, "Theme") { SelectedLogo = new ImageItemFile("logo.png") };
            var wizard = Wizard(model, typeof(SelectWallpaperLogoFilePageViewModel), typeof(SummaryPageViewModel), typeof(TaskRunnerPageViewModel));
            var channel = MaintenanceChannel();

            var page = wizardService.Show(wizard, new SelectWallpaperLogoFilePageViewModel());
            var shown = page.SelectedLogo.FileName;
            // Replaces the chosen file with the default logo item.
            page.DefaultLogoCommand.Execute(null);
            wizard.NextCommand.Execute(null);
            var task = (ActionTask)model.CreateActionTasks().Single();
            await task.RunStepsAsync(channel.Channel, null, CancellationToken.None);

            Assert.Equal("logo.png", shown);
            Assert.IsType<ImageItemDefault>(model.SelectedLogo);
            Assert.Equal(new[] { "Transfer Wallpaper", "Transfer Logo", "Upload" }, task.Steps.Select(s => s.Title));
            // Both transfer steps succeed without any channel call, since neither image is a file
            // to send; only the upload fails, on the licence check.
            Assert.Equal((ActionStepStatus.Succeeded, ActionStepStatus.Succeeded, ActionStepStatus.Failed), (task.Steps[0].Status, task.Steps[1].Status, task.Steps[2].Status));
            Assert.Equal(new[] { "EnterMaintenanceModeAsync", "LeaveMaintenanceModeAsync" }, channel.Calls);
            Assert.Equal("Upload Failed, Device has no valid CC license " + device.HostName, Lines(task.Message).Last());
            // The device's theme still names logo.png, even though the model now holds the default
            // logo.
            Assert.Equal("logo.png", device.OfflineData.ShellInformationData.Theme.SelectedLogo);
        }

        [Fact]
        public void PagesAreAddedAfterTheLastPageOfTheAnchorTypeAndRemovedByType()
        {
            // Plain types serve as page types, because this test only works on the list and never
            // shows a page.
            var wizard = Wizard(new ActionShutdownModel(new List<XmlRMDevice>(), "Shut Down"), typeof(string), typeof(int), typeof(string));

            // Adds two long pages of category 3 after the last string page, which is the one at
            // the end and not the first.
            wizard.AddPages(2, typeof(long), 3, typeof(string));
            // No double page is in the list, so this adds nothing.
            wizard.AddPages(1, typeof(long), 0, typeof(double));
            var added = wizard.WizardPageList.Select(p => (p.PageType, p.PageCategory)).ToList();
            // Removes every long page, which leaves the original three.
            wizard.RemovePages(typeof(long));

            Assert.Equal(new[] { (typeof(string), 0), (typeof(int), 0), (typeof(string), 0), (typeof(long), 3), (typeof(long), 3) }, added);
            Assert.Equal(new[] { typeof(string), typeof(int), typeof(string) }, wizard.WizardPageList.Select(p => p.PageType));
        }

        [Fact]
        public void NextAndBackMoveOnePageWithinTheListWhenThePageAgrees()
        {
            var wizard = Wizard(new ActionShutdownModel(new List<XmlRMDevice>(), "Shut Down"), typeof(string), typeof(int), typeof(long));
            // Gives the last page its own category, which is read back later as CurrentWizardStep.
            wizard.WizardPageList[2].PageCategory = 1;
            var page = new Page { CanGoForward = false };
            wizardService.Current = page;
            // Logged into the same Shown list, so the test can check this event's order against
            // page displays.
            wizard.OnInternalNext += (sender, e) => wizardService.Shown.Add("OnInternalNext");

            wizard.ViewLoadedCommand.Execute(null);
            // Next is off because the page refuses, Back because this is the first page, and
            // Finish because the last page is not reached yet.
            var atStart = (wizard.NextCommand.CanExecute(null), wizard.BackCommand.CanExecute(null), wizard.FinishCommand.CanExecute(null));
            page.CanGoForward = true;
            // A page may still cancel in OnGoForward after CanGoForward has allowed the move.
            page.CancelForward = true;
            wizard.NextCommand.Execute(null);
            page.CancelForward = false;
            wizard.NextCommand.Execute(null);
            wizard.NextCommand.Execute(null);
            // On the last page Next is off and Finish is on, and CurrentWizardStep is 1, the
            // PageCategory set on that page.
            var atEnd = (wizard.NextCommand.CanExecute(null), wizard.FinishCommand.CanExecute(null), wizard.CurrentWizardStep);
            // Called directly, to try to step past the last page.
            wizard.OnBaseNext();
            wizard.BackCommand.Execute(null);
            wizard.BackCommand.Execute(null);
            // And here, to try to step before the first page.
            wizard.OnBaseBack();

            Assert.Equal((false, false, false), atStart);
            Assert.Equal((false, true, 1), atEnd);
            // Cancelled by the page: nothing; past the end and before the start: the page stays.
            Assert.Equal(new[] { "System.String", "OnInternalNext", "System.Int32", "OnInternalNext", "System.Int64", "OnInternalNext", "System.Int32", "System.String" }, wizardService.Shown);
            // Back at the first page with category 0, and LastDirectionNext is false after the
            // backward moves.
            Assert.Equal((0, false), (wizard.CurrentWizardStep, wizard.LastDirectionNext));
        }

        /// <summary>
        /// A wizard of the given pages and action model, with the wizard service its view gives it.
        /// </summary>
        private TestWizard Wizard(ActionModelBase model, params Type[] pages)
        {
            var wizard = new TestWizard(model);
            // Each type becomes a WizardPageItem of the default category 0, which the page-list
            // test reads back.
            wizard.WizardPageList.AddRange(pages.Select(page => new WizardPageItem { PageType = page }));
            ((ISupportServices)wizard).ServiceContainer.RegisterService(wizardService);
            return wizard;
        }

        /// <summary>
        /// Gives WizardViewModel the test's devices and action model; its WizardPageList starts
        /// empty here, and Wizard() fills it.
        /// </summary>
        private class TestWizard : WizardViewModel
        {
            public TestWizard(ActionModelBase model)
                : base(model.Devices)
            {
                // Set after the base constructor, which takes only the devices.
                ActionModel = model;
            }
        }

        /// <summary>
        /// Page for the navigation test: it always allows Back, and the test decides whether Next
        /// is allowed and whether OnGoForward cancels.
        /// </summary>
        private class Page : ISupportWizardNextCommand, ISupportWizardBackCommand
        {
            public bool CanGoForward { get; set; }

            public bool CancelForward { get; set; }

            public bool CanGoBack => true;

            /// <summary>
            /// Setting Cancel here is how a page vetoes a move it first allowed.
            /// </summary>
            public void OnGoForward(CancelEventArgs e) => e.Cancel = CancelForward;

            public void OnGoBack(CancelEventArgs e)
            {
            }
        }
    }
}
