/*
 * Runs the device action dialogs' view models (download, upload, certificate import, restart,
 * shutdown and history) against fake channels that record the names of the calls made on them in
 * order. Devices with a fake regular channel from Connect answer the calls the test sets up.
 * Devices with none stand for unreachable ones and must leave their stored data alone. The
 * constructor rebinds the project service, locator and factory reset state in the kernel for each
 * test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Services;
using VisuNetCC4.Shared.Helper;
using VisuNetCC4.Shared.Services;
using VisuNetCC4.Tests.Communication;
using VisuNetCC4.Views.RMDevices.ActionDialogs;
using VisuNetCC4.Wizards.General.Models;
using VisuNetLanroLin4ServiceClient.Interfaces;
using VisuNetServiceContracts;
using Xunit;
using static VisuNetCC4.Tests.App.FakeDevice;

namespace VisuNetCC4.Tests.App
{
    /// <summary>
    /// The device's action dialogs as the device view opens them. Mono's WCF cannot open a channel,
    /// so the dialogs run their steps on a fake maintenance channel, and the device service is
    /// given a fake regular channel in place of the one it would open. A device on an unused port
    /// stands for one that cannot be reached.
    /// </summary>
    [Collection("App")]
    public class DeviceActionTests
    {
        /// <summary>
        /// Passed to every view model's Create as the service that shows their dialogs.
        /// </summary>
        private readonly FakeDialogService dialogs = new FakeDialogService();
        private readonly ProjectService projectService;
        /// <summary>
        /// GetInstance gives each device its device service, which the view models take.
        /// </summary>
        private readonly RmDeviceServiceLocator locator;

        public DeviceActionTests()
        {
            var messenger = new Messenger();
            projectService = new ProjectService(messenger, new LastProjectService(), new PrivilegeService(messenger));
            locator = new RmDeviceServiceLocator(messenger, projectService);
            IoC.Instance.Kernel.Bind<ProjectService>().ToMethod(context => projectService);
            IoC.Instance.Kernel.Bind<RmDeviceServiceLocator>().ToMethod(context => locator);
            IoC.Instance.Kernel.Bind<IFactoryResetStateService>().ToMethod(context => new RmDeviceServiceTests.FactoryResetState());
            projectService.StartNewProject();
        }

        [Fact]
        public async Task DownloadReplacesTheSettingsWithTheDevicesAtTheProjectVersion()
        {
            var device = Device();
            // Marked dirty so a successful download can be seen clearing the flag.
            device.IsDirty = true;
            var client = Connect(locator, device).Answer("GetLanroLinInformationAsync", args => Task.FromResult(Settings()));
            // Given no channel, so its download fails; its stored data object is kept to compare
            // by reference.
            var unreachable = Device();
            var kept = unreachable.OfflineData;

            var download = DownloadSettingsViewModel.Create(device, locator.GetInstance(device), dialogs);
            var failed = DownloadSettingsViewModel.Create(unreachable, locator.GetInstance(unreachable), dialogs);
            // Loading the view runs the download; each view model is awaited in turn.
            await download.OnViewLoaded();
            await failed.OnViewLoaded();

            Assert.False(download.OperationFailed);
            // LastServiceVersion is the device's 2.4 and UpdatedServiceVersion the project's 2.5,
            // so the settings were brought up to the project's version.
            Assert.Equal(("2.4", "2.5"), (device.OfflineData.LastServiceVersion, device.OfflineData.UpdatedServiceVersion));
            // 2.4 to 2.5 for the project: an empty theme.
            Assert.Equal(string.Empty, device.OfflineData.ShellInformationData.Theme.SelectedLogo);
            Assert.Equal(3, device.OfflineData.ShellInformationData.ProfilesInfo.Length);
            Assert.NotNull(device.OfflineData.LastSynchronizationTime);
            Assert.False(device.IsDirty);
            Assert.True(failed.OperationFailed);
            Assert.Equal((ActionStepStatus.Failed, Strings.MaintenanceStep_DownloadSettingsNoData), (failed.MaintenanceServiceSteps[0].Status, failed.MaintenanceServiceSteps[0].Message));
            // A failed download keeps the very same offline data object, not just equal data.
            Assert.Same(kept, unreachable.OfflineData);
        }

        [Fact]
        public async Task UploadSendsTheLicensedProfilesDowngradedToTheDeviceVersion()
        {
            var device = Device();
            device.IsDirty = true;
            // The upload works on a device of the project.
            projectService.Devices.Add(device);
            Connect(locator, device);
            LanroLinInformation sent = null;
            // Answers the three maintenance calls and keeps the settings passed to
            // SetLanroLinInformationAsync for the assertions.
            var channel = new FakeChannel<ILanroLin4MaintenanceServiceClient>()
                .Answer("EnterMaintenanceModeAsync", args => Task.FromResult(EnterMaintenanceModeResponse.Successful))
                .Answer("SetLanroLinInformationAsync", args =>
                {
                    sent = (LanroLinInformation)args[0];
                    return Task.FromResult(true);
                })
                .Answer("LeaveMaintenanceModeAsync", args => Task.CompletedTask);

            var upload = UploadSettingsViewModel.Create(device, locator.GetInstance(device), dialogs);
            // Runs the steps directly on the fake maintenance channel, as the dialog would once
            // opened.
            await upload.RunStepsAsync(channel.Channel);

            Assert.Equal(new[] { "EnterMaintenanceModeAsync", "SetLanroLinInformationAsync", "LeaveMaintenanceModeAsync" }, channel.Calls);
            Assert.All(upload.MaintenanceServiceSteps, step => Assert.Equal(ActionStepStatus.Succeeded, step.Status));
            Assert.False(upload.OperationFailed);
            // Only the profile type that needs no licence passes, in the sent and the stored settings.
            Assert.Equal(new[] { "Line" }, sent.ProfilesInfo.Select(p => p.Name));
            Assert.Equal(new[] { "Line" }, device.OfflineData.ShellInformationData.ProfilesInfo.Select(p => p.Name));
            // The device runs 2.4: auto logout is sent as 2.4 knows it; the stored settings keep theirs.
            Assert.Equal(5, sent.SecuritySettings.AutoLogoutAdministratorIdleMinutes);
            Assert.Equal(30, device.OfflineData.ShellInformationData.SecuritySettings.AutoLogoutAdministratorIdleMinutes);
            // After the upload the device's password hash is the hash of "admin".
            Assert.Equal(PasswordHashingService.HashPassword("admin"), device.PasswordHash);
            Assert.False(device.IsDirty);
        }

        [Fact]
        public async Task CertificateImportRunsInMaintenanceModeAndStopsAtTheFirstFailingStep()
        {
            var device = Device();
            var file = Path.GetTempFileName();
            // Three known bytes, so the bytes sent to the import call can be compared.
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            var certificate = ImportSslCertificateViewModel.Create(locator.GetInstance(device));
            certificate.CertificateFile = file;
            certificate.Password = "secret";
            object[] imported = null;
            // Answers only the enter call, with a refusal, so any later call would be made without
            // an answer set up.
            var refusing = new FakeChannel<ILanroLin4MaintenanceServiceClient>()
                .Answer("EnterMaintenanceModeAsync", args => Task.FromResult(EnterMaintenanceModeResponse.FailedBecauseAlreadyInMaintenanceMode));
            var accepting = new FakeChannel<ILanroLin4MaintenanceServiceClient>()
                .Answer("EnterMaintenanceModeAsync", args => Task.FromResult(EnterMaintenanceModeResponse.Successful))
                .Answer("ImportCertificateAsync", args =>
                {
                    imported = args;
                    return Task.FromResult(true);
                })
                .Answer("LeaveMaintenanceModeAsync", args => Task.CompletedTask);

            // Both view models share one certificate view model, file and password.
            var refused = UploadSslCertificateViewModel.Create(device, locator.GetInstance(device), dialogs, certificate);
            var done = UploadSslCertificateViewModel.Create(device, locator.GetInstance(device), dialogs, certificate);
            // The temp file is deleted even if a run throws.
            try
            {
                await refused.RunStepsAsync(refusing.Channel);
                await done.RunStepsAsync(accepting.Channel);
            }
            finally
            {
                File.Delete(file);
            }

            // A refused enter stops the run: the import and leave steps stay Waiting and are never
            // called.
            Assert.Equal(new[] { "EnterMaintenanceModeAsync" }, refusing.Calls);
            Assert.True(refused.OperationFailed);
            var steps = refused.MaintenanceServiceSteps;
            Assert.Equal((ActionStepStatus.Failed, ActionStepStatus.Waiting, ActionStepStatus.Waiting), (steps[0].Status, steps[1].Status, steps[2].Status));
            // The step's message names the refusal reason.
            Assert.Contains(nameof(EnterMaintenanceModeFailedReasonCode.AlreadyInMaintenanceMode), steps[0].Message);
            Assert.Equal(new[] { "EnterMaintenanceModeAsync", "ImportCertificateAsync", "LeaveMaintenanceModeAsync" }, accepting.Calls);
            Assert.False(done.OperationFailed);
            // Arguments in order: file bytes, the "My" store, the password and the local machine
            // store location.
            Assert.Equal(new object[] { new byte[] { 1, 2, 3 }, "My", "secret", StoreLocation.LocalMachine }, imported);
        }

        [Fact]
        public async Task RestartSetsTheChosenWriteFilterAndARefusedShutdownFails()
        {
            var device = Device();
            var service = locator.GetInstance(device);
            var channel = new FakeChannel<ILanroLin4MaintenanceServiceClient>()
                .Answer("SetWriteFilterAndRestartDeviceAsync", args => Task.FromResult((bool)args[0]))
                .Answer("RestartDeviceAsync", args => Task.FromResult(true))
                .Answer("ShutdownDeviceAsync", args => Task.FromResult(false));

            // true chooses SetWriteFilterAndRestartDeviceAsync, and null a plain
            // RestartDeviceAsync that leaves the write filter as it is.
            var withFilter = RestartDeviceViewModel.Create(device, service, dialogs, true);
            var asItIs = RestartDeviceViewModel.Create(device, service, dialogs, null);
            var shutdown = ShutdownDeviceViewModel.Create(device, service, dialogs);
            await withFilter.RunStepsAsync(channel.Channel);
            await asItIs.RunStepsAsync(channel.Channel);
            await shutdown.RunStepsAsync(channel.Channel);

            // One shared channel records all three runs in order, one call each.
            Assert.Equal(new[] { "SetWriteFilterAndRestartDeviceAsync", "RestartDeviceAsync", "ShutdownDeviceAsync" }, channel.Calls);
            Assert.Equal(Strings.MaintenanceStep_RestartDeviceWriteFilterOn, withFilter.MaintenanceServiceSteps.Single().Title);
            Assert.False(withFilter.OperationFailed || asItIs.OperationFailed);
            // The shutdown call answered false, so its single step fails with the refused message.
            Assert.True(shutdown.OperationFailed);
            Assert.Equal(Strings.MaintenanceStep_DeviceRefused, shutdown.MaintenanceServiceSteps.Single().Message);
        }

        [Fact]
        public async Task HistoryShowsWhatTheDeviceReports()
        {
            var device = Device();
            // The device's history string is passed through unchanged to the view model.
            Connect(locator, device).Answer("GetImageHistoryAsync", args => Task.FromResult("2024-01-02 PerformUpdate: fw-5.3.bin"));
            // No channel: the history falls back to the "no history" text.
            var unreachable = Device();

            // ViewModelSource.Create builds the DevExpress POCO view model around the constructor
            // call.
            var history = ViewModelSource.Create(() => new ShowHistoryViewModel(device, locator.GetInstance(device)));
            var none = ViewModelSource.Create(() => new ShowHistoryViewModel(unreachable, locator.GetInstance(unreachable)));
            await history.OnViewLoaded();
            await none.OnViewLoaded();

            Assert.Equal("2024-01-02 PerformUpdate: fw-5.3.bin", history.History);
            Assert.Equal(Strings.ShowHistory_NoHistory, none.History);
        }
    }
}
