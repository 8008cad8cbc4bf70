/*
 * Walks the clone device wizard's page view models in order with a fake wizard service and a fake
 * dialog service. It then checks what the wizard writes into its clone model, into the project's
 * devices and into the action service's queued upload tasks. The constructor builds a new project
 * service, device service locator and action service for each test and binds them in the shared
 * IoC kernel, so wizard code that resolves them from the container gets this test's instances. The
 * "App" collection keeps xUnit from running these tests alongside other classes that rebind the
 * same kernel. Helpers make project devices with stored settings, and give connected ones a fake
 * regular channel that answers the settings request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using LanroLin.FactoryReset.Shared.Services;
using VisuNetCC4.Commands;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Interfaces;
using VisuNetCC4.Models;
using VisuNetCC4.Services;
using VisuNetCC4.Tests.Communication;
using VisuNetCC4.Wizards;
using VisuNetCC4.Wizards.CloneDevice;
using VisuNetCC4.Wizards.CloneDevice.Model;
using VisuNetCC4.Wizards.CloneDevice.Pages;
using VisuNetCC4.Wizards.General.Model;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Pages;
using VisuNetCC4.Wizards.General.Tasks;
using VisuNetLanroLin4ServiceClient.Interfaces;
using VisuNetServiceContracts;
using Xunit;
using static VisuNetCC4.Tests.App.FakeDevice;

namespace VisuNetCC4.Tests.App
{
    /// <summary>
    /// The clone wizard, from the golden master's device view to the upload tasks in the action
    /// service. Its page views are WPF, which Mono cannot load, so the wizard here lists the page
    /// view models; the pages that add or remove pages (source and profile selection) name those
    /// views, and the profile edit page has a WPF field, so their Next does not run here. The
    /// targets' settings come from fake device channels; no key is a valid licence here.
    /// </summary>
    [Collection("App")]
    public class CloneWizardTests
    {
        /// <summary>
        /// Bound as the IActionService the wizard queues its upload tasks into; the tests read
        /// ActionTasks from it and run the first one.
        /// </summary>
        private readonly ActionService actions = new ActionService();
        private readonly RmDeviceServiceLocator locator;
        private readonly ProjectService projectService;
        /// <summary>
        /// One fake wizard service for every wizard a test builds: each page is shown through it,
        /// and it is registered in the wizard's service container.
        /// </summary>
        private readonly FakeWizardService wizardService = new FakeWizardService();

        /// <summary>
        /// xUnit makes a new instance for each test, so the kernel bindings are redone per test and
        /// their lambdas hand out this instance's objects. The locator is built after the project
        /// service it lists devices from.
        /// </summary>
        public CloneWizardTests()
        {
            var messenger = new Messenger();
            projectService = new ProjectService(messenger, new LastProjectService(), new PrivilegeService(messenger));
            locator = new RmDeviceServiceLocator(messenger, projectService);
            IoC.Instance.Kernel.Bind<ProjectService>().ToMethod(context => projectService);
            IoC.Instance.Kernel.Bind<RmDeviceServiceLocator>().ToMethod(context => locator);
            // Each resolution gets a new FactoryResetState from the device service tests.
            IoC.Instance.Kernel.Bind<IFactoryResetStateService>().ToMethod(context => new RmDeviceServiceTests.FactoryResetState());
            IoC.Instance.Kernel.Bind<IActionService>().ToMethod(context => actions);
            // Started after the bindings, before any test adds devices to the project through
            // Device.
            projectService.StartNewProject();
        }

        /// <summary>
        /// The golden master has two profiles and only "Line" is chosen. Two of three targets are
        /// online with fake channels and are selected. The first queued upload then runs on a fake
        /// maintenance channel and fails on the licence check.
        /// </summary>
        [Fact]
        public async Task CloneBuildsEachTargetsSettingsFromTheGoldenMasterAndQueuesOneUploadPerTarget()
        {
            var golden = Device("GM-1", "en-US");
            golden.OfflineData.ShellInformationData.ProfilesInfo = new[] { Profile("Line"), Profile("Office") };
            var first = Device("T-1", "de-DE");
            var second = Device("T-2", "de-DE");
            // Not connected and marked Offline: the target page must leave it out, as must it
            // leave out the golden master (see the FilteredDevices assertion).
            var offline = Device("T-3", "de-DE");
            offline.Status = ConnectionStatus.Offline;
            // Each connected target answers with freshly built settings in "de-DE", separate from
            // the settings object the project keeps.
            Connect(first);
            Connect(second);
            var dialogs = new FakeDialogService();
            SelectSourcePageViewModel source = null;
            SelectTargetDeviceForCloningPageViewModel targets = null;
            CloneDeviceWizardViewModel wizard = null;
            // Runs while the command shows the wizard dialog, so the whole page walk happens
            // inside it; the closure stores the wizard and two pages for the assertions after the
            // command returns.
            dialogs.FillIn = vm =>
            {
                wizard = (CloneDeviceWizardViewModel)vm;
                ((ISupportServices)wizard).ServiceContainer.RegisterService(wizardService);
                // The page types in the order the wizard steps through them, since the page views
                // themselves are not listed here.
                wizard.WizardPageList.AddRange(new[]
                {
                    typeof(StartCloneDevicePageViewModel), typeof(SelectSourcePageViewModel), typeof(SelectProfilesPageViewModel),
                    typeof(CopiedSourceDeviceSettingsPageViewModel), typeof(SelectTargetDeviceForCloningPageViewModel), typeof(SetPasswordPageViewModel),
                    typeof(AddLicensesPageViewModel), typeof(SummaryPageViewModel), typeof(TaskRunnerPageViewModel),
                }.Select(page => new WizardPageItem { PageType = page }));

                Next(wizard, wizardService.Show(wizard, new StartCloneDevicePageViewModel()));
                // Unloaded comes before the wizard's Next for this page and the profile page, the
                // reverse of the Next helper's order.
                source = wizardService.Show(wizard, new SelectSourcePageViewModel());
                source.UnloadedCommand.Execute(null);
                wizard.NextCommand.Execute(null);
                var profiles = wizardService.Show(wizard, new SelectProfilesPageViewModel());
                // What the profile page's Next writes (it also lists the edit pages).
                wizard.CloneDeviceModel.SelectedProfiles.Add(profiles.AllGoldenMasterProfiles[0]);
                profiles.UnloadedCommand.Execute(null);
                wizard.NextCommand.Execute(null);
                Next(wizard, wizardService.Show(wizard, new CopiedSourceDeviceSettingsPageViewModel()));
                targets = wizardService.Show(wizard, new SelectTargetDeviceForCloningPageViewModel());
                // FilteredDevices holds T-1 and T-2 in that order, so both targets are chosen, and
                // the new configurations come out in that order.
                targets.SelectedDevices.Add(targets.FilteredDevices[0]);
                targets.SelectedDevices.Add(targets.FilteredDevices[1]);
                Next(wizard, targets);
                Next(wizard, wizardService.Show(wizard, new SetPasswordPageViewModel()));
                Next(wizard, wizardService.Show(wizard, new AddLicensesPageViewModel()));
                Next(wizard, wizardService.Show(wizard, new SummaryPageViewModel()));
                // Last page; the upload tasks asserted below are in the action service once the
                // command returns.
                wizardService.Show(wizard, new TaskRunnerPageViewModel());
            };

            // The command gets a list holding only the golden master; FakeDialogService calls
            // FillIn when it shows the wizard view.
            new CloneDeviceWizardCommand(dialogs).Execute(new List<XmlRMDevice> { golden });
            // One cloned configuration per selected target, built from the golden master's
            // settings.
            var newConfigs = wizard.CloneDeviceModel.SelectedDevicesForCloningNewConfig.Select(x => x.ReferencedDevice).ToList();
            var channel = MaintenanceChannel();
            // Only the first task (T-1's) runs; RunStepsAsync gets the fake maintenance channel,
            // no progress and no cancellation.
            var task = (ActionTask)actions.ActionTasks[0];
            await task.RunStepsAsync(channel.Channel, null, CancellationToken.None);

            Assert.Equal(new[] { "WizardView" }, dialogs.Shown);
            // The source page reports the golden master's host and the shell version Device stores
            // in its online data.
            Assert.Equal(("GM-1", "5.2.0"), (source.HostName, source.LanroLinVersion));
            Assert.Equal(new[] { "T-1", "T-2" }, targets.FilteredDevices.Select(x => x.ReferencedDevice.HostName));
            Assert.Equal(new[] { "T-1", "T-2" }, newConfigs.Select(x => x.HostName));
            // The golden master's settings and chosen profile, the target's identity.
            Assert.Equal(("en-US", "T-1-PC", "SN-T-1"), (newConfigs[0].OfflineData.ShellInformationData.CurrentLanguage, newConfigs[0].OfflineData.ShellInformationData.ComputerName, newConfigs[0].OfflineData.ShellInformationData.SerialNumber));
            // Only the chosen profile is copied: not "Office", and not the target's own "T-2
            // profile".
            Assert.Equal(new[] { "Line" }, newConfigs[1].OfflineData.ShellInformationData.ProfilesInfo.Select(x => x.Name));
            // One licence slot with no key, as the licences page was passed without a key entered.
            Assert.Equal(new string[] { null }, newConfigs[1].OfflineData.ShellInformationData.LicenseKeys);
            // The project keeps each target's downloaded settings, marked for a new download.
            Assert.Equal(("de-DE", null), (first.OfflineData.ShellInformationData.CurrentLanguage, first.OfflineData.LastSynchronizationTime));
            // The task names match the configuration names one to one, in the same order.
            Assert.Equal(newConfigs.Select(x => x.Name), actions.ActionTasks.Select(t => t.Name));
            Assert.Equal(new[] { "Upload Settings", "Upload Settings" }, actions.ActionTasks.Select(t => t.ActionType));
            Assert.True(wizard.FinishCommand.CanExecute(null));
            // Maintenance mode is entered and left with no SetLanroLinInformationAsync between,
            // because the licence check fails first.
            Assert.Equal(new[] { "EnterMaintenanceModeAsync", "LeaveMaintenanceModeAsync" }, channel.Calls);
            Assert.Equal(ActionTaskStatus.Failed, task.ActionTaskStatus);
            // Lines splits the task message; its last line names the target that failed.
            Assert.Equal("Upload Failed, Device has no valid CC license T-1", Lines(task.Message).Last());
        }

        [Fact]
        public void ALicenceKeyIsRefusedWhenTheLicenceServiceRatesItWithAnErrorOrAnotherTargetHasIt()
        {
            var wizard = Wizard(Device("GM-1", "en-US"));
            // T-1 carries a key in its settings, T-2 none; both need one VisuNeth licence.
            var withKey = new CloneDeviceItem(Device("T-1", "de-DE"));
            withKey.ReferencedDevice.OfflineData.ShellInformationData.LicenseKeys = new[] { "KEY-1" };
            var withoutKey = new CloneDeviceItem(Device("T-2", "de-DE"));
            wizard.CloneDeviceModel.SelectedDevicesForCloningNewConfig.AddRange(new[] { withKey, withoutKey });

            // The page builds one row per needed licence plus one per key a device already has:
            // T-1 gets two rows, T-2 one.
            var page = wizardService.Show(wizard, new AddLicensesPageViewModel());
            var rows = page.AllLicenses.Select(x => (x.DeviceName, x.RequiredLicense, x.LicenseKey, x.ValidationError)).ToList();
            // Typing "key-1" into T-2's row marks it and T-1's "KEY-1" row as DuplicatedKey, so
            // keys are compared without regard to case.
            page.AllLicenses[2].LicenseKey = "key-1";
            var shared = page.AllLicenses.Select(x => x.ValidationError).ToArray();
            // Emptying T-1's key row leaves T-2's key unique, but the licence service then rates
            // it InvalidKey.
            page.AllLicenses[1].LicenseKey = string.Empty;
            var sharedNoMore = page.AllLicenses.Select(x => x.ValidationError).ToArray();
            // Read while one row still has an error: the page must refuse to go forward.
            var refused = page.CanGoForward;
            // With T-2's key cleared no row has an error, and the page may go forward.
            page.AllLicenses[2].LicenseKey = null;
            // Next writes the rows back into the targets' settings, and T-1's refused "KEY-1" no
            // longer stays there.
            page.OnInternalNext(wizard, EventArgs.Empty);

            // The key the device has fills no needed row: its licence information is an error.
            Assert.Equal(new[]
            {
                ("T-1", LicenseInfoEnum.VisuNeth, (string)null, LicenseItemValidationError.NoError),
                ("T-1", LicenseInfoEnum.VisuNeth, "KEY-1", LicenseItemValidationError.InvalidKey),
                ("T-2", LicenseInfoEnum.VisuNeth, null, LicenseItemValidationError.NoError),
            }, rows);
            Assert.Equal(new[] { LicenseItemValidationError.NoError, LicenseItemValidationError.DuplicatedKey, LicenseItemValidationError.DuplicatedKey }, shared);
            Assert.Equal(new[] { LicenseItemValidationError.NoError, LicenseItemValidationError.NoError, LicenseItemValidationError.InvalidKey }, sharedNoMore);
            Assert.False(refused);
            Assert.True(page.CanGoForward);
            Assert.DoesNotContain("KEY-1", withKey.ReferencedDevice.OfflineData.ShellInformationData.LicenseKeys);
        }

        [Fact]
        public void AFactoryResetPasswordIsSetOnlyWhenChangedAndLongEnough()
        {
            var wizard = Wizard(Device("GM-1", "en-US"));
            var kept = new CloneDeviceItem(Device("T-1", "de-DE"));
            var changed = new CloneDeviceItem(Device("T-2", "de-DE"));
            wizard.CloneDeviceModel.SelectedDevicesForCloningNewConfig.AddRange(new[] { kept, changed });

            // Both targets start with the "salt"/"hash" pair from Settings and no new password
            // typed.
            var page = wizardService.Show(wizard, new SetPasswordPageViewModel());
            var shown = (page.ShowFactoryResetPassword, page.CanGoForward);
            // Five characters are too short: an error, and the page refuses to go forward.
            changed.FactoryResetPassword = "12345";
            var tooShort = (changed.FactoryResetPasswordHasError, page.CanGoForward);
            // Six characters pass, so six is the shortest accepted password.
            changed.FactoryResetPassword = "123456";
            // Next hashes only the changed target's password, using the salt in its security
            // settings.
            page.OnInternalNext(wizard, EventArgs.Empty);

            var security = changed.ReferencedDevice.OfflineData.ShellInformationData.SecuritySettings;
            Assert.Equal((true, true), shown);
            Assert.Equal((true, false), tooShort);
            Assert.True(page.CanGoForward);
            Assert.Equal(FactoryResetPasswordService.HashPassword("123456", security.FactoryResetSalt), security.FactoryResetPassword);
            // The untouched target keeps the salt and hash Settings gave it.
            Assert.Equal(("salt", "hash"), (kept.ReferencedDevice.OfflineData.ShellInformationData.SecuritySettings.FactoryResetSalt, kept.ReferencedDevice.OfflineData.ShellInformationData.SecuritySettings.FactoryResetPassword));
        }

        /// <summary>
        /// The wizard for the golden master, with the wizard service its view gives it.
        /// </summary>
        private CloneDeviceWizardViewModel Wizard(XmlRMDevice golden)
        {
            var wizard = new CloneDeviceWizardViewModel(new List<XmlRMDevice> { golden });
            ((ISupportServices)wizard).ServiceContainer.RegisterService(wizardService);
            return wizard;
        }

        /// <summary>
        /// Next on the page, which the wizard's view then unloads.
        /// </summary>
        private static void Next(WizardViewModel wizard, PageViewModelBase page)
        {
            // NextCommand first, then Unloaded, the order the wizard's view gives them.
            wizard.NextCommand.Execute(null);
            page.UnloadedCommand.Execute(null);
        }

        /// <summary>
        /// A connected device of the project, running service 2.4, with stored settings.
        /// </summary>
        private XmlRMDevice Device(string hostName, string language)
        {
            // The unused port leaves nothing listening, although the status is set to Online
            // below.
            var device = new XmlRMDevice(hostName, RmDeviceServiceTests.UnusedPort());
            device.Status = ConnectionStatus.Online;
            device.OnlineData.CurrentServiceVersion = "2.4";
            // Same serial number and shell version as the stored settings, so online and offline
            // data agree.
            device.OnlineData.DeviceOnlineData = new DeviceOnlineData { SerialNumber = "SN-" + hostName, ShellVersion = "5.2.0" };
            device.OfflineData = new XmlRMDeviceOfflineData
            {
                LastServiceVersion = "2.4",
                LastSynchronizationTime = new DateTime(2024, 1, 2),
                ShellInformationData = Settings(hostName, language),
            };
            // Added to the project, where the target selection page finds it.
            projectService.Devices.Add(device);
            return device;
        }

        /// <summary>
        /// Settings of a device running 2.4 that has no licence key and one profile.
        /// </summary>
        private static LanroLinInformation Settings(string hostName, string language)
        {
            // No licence key, a profile type that needs no licence (RequiredLicense 0) and a known
            // salt/hash pair the password test checks.
            return new LanroLinInformation
            {
                ComputerName = hostName + "-PC",
                SerialNumber = "SN-" + hostName,
                ShellVersion = "5.2.0",
                CurrentLanguage = language,
                LicenseKeys = new string[0],
                GlobalSettings = new GlobalSettingsDataContract(),
                SecureTunnelServerInformation = new SecureTunnelServerDataContract { DefaultCertificatePath = @"C:\certificates\" + hostName },
                SecuritySettings = new SecuritySettingsDataContract { FactoryResetSalt = "salt", FactoryResetPassword = "hash" },
                AvailableProfileTypes2 = new List<ProfileTypeInformation> { new ProfileTypeInformation { Type = "Free", RequiredLicense = 0 } },
                ProfilesInfo = new[] { Profile(hostName + " profile") },
                AutoConnectionInformation = new List<AutoConnectInformation>(),
            };
        }

        private static ProfileInformation Profile(string name)
        {
            // Each call makes a new Guid, so profiles with the same name still differ in Guid.
            return new ProfileInformation { Name = name, Guid = System.Guid.NewGuid().ToString(), Type = "Free", AssemblyVersion = "2.5" };
        }

        /// <summary>
        /// Puts a fake regular channel in the device's service, which gives the device's settings.
        /// </summary>
        private void Connect(XmlRMDevice device)
        {
            // Builds a new settings object with the language of the device's stored settings,
            // separate from the stored one.
            var settings = Settings(device.HostName, device.OfflineData.ShellInformationData.CurrentLanguage);
            // Named with FakeDevice because this class's own Connect hides the statically imported
            // method from name lookup.
            FakeDevice.Connect(locator, device).Answer("GetLanroLinInformationAsync", args => Task.FromResult(settings));
        }
    }
}
