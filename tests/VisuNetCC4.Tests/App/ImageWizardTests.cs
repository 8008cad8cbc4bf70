/*
 * Drives the apply and capture image wizards page by page, without their views. Each test builds a
 * FactoryResetActionModel over devices made by Device and wraps it in an ImageWizard that lists
 * page view model types. It shows each page through FakeWizardService.Show and moves on with
 * NextCommand, which writes the page's choices into the model's AutoRunScripts. The constructor's
 * IoC bindings give the pages the recording NetworkShares, the action and reset services, and a
 * dispatcher that runs work at once. Tasks made from the model run over FakeChannel answers, and a
 * followed reset is stopped afterwards so its state does not reach other tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using LanroLin.FactoryReset.Shared.Models.AutoRunScript;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Interfaces;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Services;
using VisuNetCC4.Tests.Communication;
using VisuNetCC4.Wizards;
using VisuNetCC4.Wizards.ApplyImage.Pages;
using VisuNetCC4.Wizards.CaptureImage.Pages;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Models.FactoryReset;
using VisuNetCC4.Wizards.General.Pages;
using VisuNetCC4.Wizards.General.Tasks;
using VisuNetLanroLin4ServiceClient.Interfaces;
using VisuNetServiceContracts;
using Xunit;
using static VisuNetCC4.Tests.App.FakeDevice;

namespace VisuNetCC4.Tests.App
{
    /// <summary>
    /// The apply and capture image wizards, from the choices on their pages to the autorun script
    /// each device is sent and the factory reset that follows. The wizards' own view models list
    /// their page views (WPF), which Mono cannot load, so a wizard here lists the page view models
    /// and holds the program's action model. Mono's WCF cannot open a channel, so the tasks run on a
    /// fake maintenance channel. The share is a UNC path; under Mono it names a file or folder in
    /// the working directory, which the tests that need one make and remove.
    /// </summary>
    [Collection("App")]
    public class ImageWizardTests
    {
        /// <summary>
        /// This is the one message the select-image page shows for every rejected path, whether the
        /// file is missing, not on a share, has the wrong type or has a hash.
        /// </summary>
        private const string NotValidPath = "Image Path not valid. Check if the file exists or an invalid char is in the path. E.g. #";

        private readonly ActionService actions = new ActionService();
        private readonly FactoryResetStateService resets = new FactoryResetStateService(new Messenger());
        private readonly NetworkShares shares = new NetworkShares();
        private readonly FakeWizardService wizardService = new FakeWizardService();
        /// <summary>
        /// A fresh Guid per test instance keeps the files and folders one test makes apart from
        /// those of any other.
        /// </summary>
        private readonly string share = @"\\srv\images-" + Guid.NewGuid().ToString("N");

        public ImageWizardTests()
        {
            IoC.Instance.Kernel.Bind<IActionService>().ToMethod(context => actions);
            IoC.Instance.Kernel.Bind<FactoryResetStateService>().ToMethod(context => resets);
            IoC.Instance.Kernel.Bind<INetworkShareService>().ToMethod(context => shares);
            // With the inline dispatcher, work a page hands to the dispatcher is finished when the
            // call returns, so the next line can read its result.
            IoC.Instance.Kernel.Bind<IDispatcher>().ToMethod(context => new InlineDispatcher());
        }

        [Fact]
        public void ApplyImageGivesEachDeviceAScriptWithTheShare()
        {
            var devices = new List<XmlRMDevice> { Device("SN-1"), Device("SN-2") };
            var model = new FactoryResetActionModel(devices, AutoRunType.ApplyImage, "Apply Image");
            var wizard = Wizard(model, AutoRunType.ApplyImage, typeof(NetworkSharePageViewModel), typeof(SelectImagePageViewModel), typeof(SummaryPageViewModel), typeof(TaskRunnerPageViewModel));
            // The share page offers the wizard's last successful user as its user name; the first
            // assertion checks that "imaging" was offered.
            wizard.LatestNetworkShareUser = "imaging";

            var sharePage = wizardService.Show(wizard, new NetworkSharePageViewModel());
            var offered = sharePage.NetworkShareUser;
            sharePage.NetworkSharePath = share;
            sharePage.NetworkSharePassword = "secret";
            // Next connects to the share (recorded in Connections) and copies path, user and
            // password into every device's script.
            wizard.NextCommand.Execute(null);
            var imagePage = wizardService.Show(wizard, new SelectImagePageViewModel());

            Assert.Equal("imaging", offered);
            Assert.Equal(new[] { ("imaging", "secret", share) }, shares.Connections);
            Assert.Equal(devices, model.AutoRunScripts.Select(s => s.ReferenceDevice));
            // The script's own Password field stays empty; the typed password is held in the
            // wrapper's NetworkSharePasswordPlainText, the last item of Script.
            Assert.All(model.AutoRunScripts, s => Assert.Equal((AutoRunType.ApplyImage, share, "imaging", string.Empty, "secret"), Script(s)));
            Assert.Equal(new[] { ("18-123456B", "SN-1"), ("18-123456B", "SN-2") }, imagePage.Devices.Select(d => (d.DeviceInfoFileModel.Version, d.DeviceInfoFileModel.Serial)));
            // No image is chosen yet, so Next is disabled and the device row shows the not-valid
            // message.
            Assert.Equal((false, NotValidPath), (wizard.NextCommand.CanExecute(null), imagePage.Devices[0].ValidationMessage));

            // The automatic search cannot list the share; manual selection is offered again.
            var search = typeof(SelectImagePageViewModel).GetMethod("SearchAndValidateImages", BindingFlags.Instance | BindingFlags.NonPublic);
            // The private search runs through reflection, so the exception it raises reaches the
            // test wrapped in TargetInvocationException.
            Assert.Throws<TargetInvocationException>(() => search.Invoke(imagePage, null));
            Assert.True(imagePage.IsSelectEnabled);
        }

        [Fact]
        public async Task CaptureImageTurnsTheTypeAndTheNamePatternIntoOneScriptPerDeviceThatItsTaskSends()
        {
            var devices = new List<XmlRMDevice> { Device("SN-1"), Device("SN-2") };
            var model = new FactoryResetActionModel(devices, AutoRunType.Unknown, "Capture Image");
            var wizard = Wizard(model, AutoRunType.Unknown, typeof(NetworkSharePageViewModel), typeof(SelectImageTypePageViewModel), typeof(ImageNamePageViewModel), typeof(SummaryPageViewModel), typeof(TaskRunnerPageViewModel));
            var sent = new List<(AutoRunScript, string)>();
            // FakeChannel records every call by method name; the handler receives the call's
            // arguments, the script as args[0] and the password as args[1], and answers true.
            var channel = new FakeChannel<ILanroLin4MaintenanceServiceClient>()
                .Answer("ExecuteFactoryResetAutoRunScriptAsync", args =>
                {
                    sent.Add(((AutoRunScript)args[0], (string)args[1]));
                    return Task.FromResult(true);
                });

            var sharePage = wizardService.Show(wizard, new NetworkSharePageViewModel());
            sharePage.NetworkSharePath = share;
            sharePage.NetworkShareUser = "imaging";
            sharePage.NetworkSharePassword = "secret";
            wizard.NextCommand.Execute(null);
            var typePage = wizardService.Show(wizard, new SelectImageTypePageViewModel());
            // Read before the test changes it: a capture wizard of unknown type preselects clone,
            // not backup.
            var preselected = (typePage.IsBackupImageEnabled, typePage.IsCloneImageEnabled);
            typePage.IsBackupImageEnabled = true;
            typePage.IsCloneImageEnabled = false;
            wizard.NextCommand.Execute(null);
            var namePage = wizardService.Show(wizard, new ImageNamePageViewModel());
            var byHostName = (namePage.ImageName, namePage.IsValid, namePage.WarningMessage);
            // For SN-1, this pattern gives "<current year>_Backup_SN-1.pfimage" under the share,
            // and SN-2 gets its own file the same way.
            namePage.ImageName = "{DATE_YEAR}_Backup_{SERIAL_NUMBER}";
            wizard.NextCommand.Execute(null);
            var summary = wizardService.Show(wizard, new SummaryPageViewModel());
            wizard.NextCommand.Execute(null);
            wizardService.Show(wizard, new TaskRunnerPageViewModel());
            // The task runner page leaves one task per device in the ActionService; only the first
            // is run here.
            var task = (ActionTask)actions.ActionTasks[0];
            await task.RunStepsAsync(channel.Channel, null, CancellationToken.None);
            // The reset state is read before Stop clears it, so the later assertion sees whether
            // the task followed the reset.
            var followed = resets.IsInsideFactoryResetState(devices[0].HostName);
            resets.Stop(devices[0].HostName);

            var year = DateTime.Now.Year;
            Assert.Equal((false, true), preselected);
            // Both devices are on 127.0.0.1, so the default name gives them one file.
            Assert.Equal(("{DATE_YEAR}{DATE_MONTH}{DATE_DAY}_Backup_{DEVICE_NAME}", false, Strings.Wizard_CaptureImage_ImageNamePageView_WarningSameName), byHostName);
            Assert.Equal(AutoRunType.CaptureBackupImage, wizard.AutoRunType);
            Assert.All(model.AutoRunScripts, s => Assert.Equal((AutoRunType.CaptureBackupImage, share, "imaging", string.Empty, "secret"), Script(s)));
            Assert.Equal(new[] { $"{year}_Backup_SN-1.pfimage", $"{year}_Backup_SN-2.pfimage" }, model.AutoRunScripts.Select(s => Path.GetFileName(s.AutoRunScript.ImageFilePath)));
            Assert.All(model.AutoRunScripts, s => Assert.StartsWith(share + @"\", s.AutoRunScript.ImageFilePath));
            // The summary's first line names the device, then the full image path and the script
            // type in parentheses.
            Assert.Equal(("Capture Image", $"PANEL-SN-1: {model.AutoRunScripts[0].AutoRunScript.ImageFilePath} (CaptureBackupImage)"), (summary.ActionType, Lines(summary.Details).First()));
            Assert.Equal(devices.Select(d => d.Name), actions.ActionTasks.Select(t => t.Name));
            Assert.Equal(new[] { "ExecuteFactoryResetAutoRunScriptAsync" }, channel.Calls);
            Assert.Equal((model.AutoRunScripts[0].AutoRunScript, "secret"), sent.Single());
            // The script's network data comes from the device's offline adapter list, with Dhcp
            // false because the adapter did not set it.
            Assert.Equal(new[] { ("Ethernet", "10.0.0.1", false) }, sent.Single().Item1.NetworkInterfaceDatas.Select(n => (n.NetworkAdapterName, n.IpAddress, n.Dhcp)));
            Assert.Equal(ActionTaskStatus.Succeeded, task.ActionTaskStatus);
            Assert.True(followed);
        }

        [Fact]
        public async Task TheFactoryResetIsFollowedOnlyAfterTheDeviceAcceptedItsScript()
        {
            var device = Device("SN-1");
            var model = new FactoryResetActionModel(new List<XmlRMDevice> { device }, AutoRunType.ApplyImage, "Apply Image");
            // Giving the script an image path makes it complete, so each run below goes as far as
            // the send.
            model.AutoRunScripts[0].AutoRunScript.ImageFilePath = share + @"\panel.pfimage";
            // Three tasks are made from the same model, so the only difference between the runs is
            // how the channel answers.
            var refused = (ActionTask)model.CreateActionTasks().Single();
            var failed = (ActionTask)model.CreateActionTasks().Single();
            var accepted = (ActionTask)model.CreateActionTasks().Single();

            await refused.RunStepsAsync(Channel(false).Channel, null, CancellationToken.None);
            var afterRefusal = resets.IsInsideFactoryResetState(device.HostName);
            // A FakeChannel with no answer registered fails the call, and the task's message then
            // ends with the exception text.
            await failed.RunStepsAsync(new FakeChannel<ILanroLin4MaintenanceServiceClient>().Channel, null, CancellationToken.None);
            var afterFailure = resets.IsInsideFactoryResetState(device.HostName);
            await accepted.RunStepsAsync(Channel(true).Channel, null, CancellationToken.None);
            var afterAcceptance = resets.IsInsideFactoryResetState(device.HostName);
            resets.Stop(device.HostName);

            // The task has a single step; its message lists the script it sent, then the refusal.
            Assert.Equal("Start Factory Reset", refused.Steps.Single().Title);
            Assert.Equal((ActionTaskStatus.Failed, ActionTaskStatus.Failed, ActionTaskStatus.Succeeded), (refused.ActionTaskStatus, failed.ActionTaskStatus, accepted.ActionTaskStatus));
            Assert.Equal(new[] { $"Send the autorun script (ApplyImage, {share}\\panel.pfimage)", Strings.MaintenanceStep_DeviceRefused }, Lines(refused.Message));
            Assert.StartsWith("Could not start the factory reset. Exception: ", Lines(failed.Message).Last());
            // Only the run whose device answered true leaves the address in the factory reset
            // state.
            Assert.Equal((false, false, true), (afterRefusal, afterFailure, afterAcceptance));
        }

        [Fact]
        public void TheSharePageNeedsAUncPathAUserAndAPasswordThatConnect()
        {
            var model = new FactoryResetActionModel(new List<XmlRMDevice> { Device("SN-1") }, AutoRunType.ApplyImage, "Apply Image");
            var wizard = Wizard(model, AutoRunType.ApplyImage, typeof(NetworkSharePageViewModel), typeof(SelectImagePageViewModel));
            var shareParameters = model.AutoRunScripts[0].AutoRunScript.NetworkShareParameters;

            var page = wizardService.Show(wizard, new NetworkSharePageViewModel());
            var empty = wizard.NextCommand.CanExecute(null);
            // A local drive path is refused even with a user and a password given; only the UNC
            // share below enables Next.
            page.NetworkSharePath = @"C:\images";
            page.NetworkShareUser = "imaging";
            page.NetworkSharePassword = "secret";
            var local = wizard.NextCommand.CanExecute(null);
            page.NetworkSharePath = share;
            var filled = wizard.NextCommand.CanExecute(null);
            // With Accept false, Next still tries the connection, then shows an error, writes no
            // path into the script, stores no user and opens no page.
            shares.Accept = false;
            wizard.NextCommand.Execute(null);
            var refused = (page.ErrorMessage, shareParameters.Path, wizard.LatestNetworkShareUser, wizardService.Shown.Count);
            shares.Accept = true;
            wizard.NextCommand.Execute(null);

            Assert.Equal((false, false, true), (empty, local, filled));
            Assert.Equal(($"Could not connect to {share} as imaging.", string.Empty, (string)null, 0), refused);
            // Both attempts, the refused one and the accepted one, are recorded.
            Assert.Equal(2, shares.Connections.Count);
            Assert.Equal((string.Empty, share, "imaging"), (page.ErrorMessage, shareParameters.Path, wizard.LatestNetworkShareUser));
            Assert.Equal(new[] { typeof(SelectImagePageViewModel).FullName }, wizardService.Shown);
        }

        [Fact]
        public void AnImageIsAnExistingPfimageFileOnAShareWithoutAHashInItsPath()
        {
            var model = new FactoryResetActionModel(new List<XmlRMDevice> { Device("SN-1") }, AutoRunType.ApplyImage, "Apply Image");
            var wizard = Wizard(model, AutoRunType.ApplyImage, typeof(SelectImagePageViewModel), typeof(SummaryPageViewModel));
            // This file exists and has the right extension, but it lies in the temp folder, not on
            // a share.
            var local = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pfimage");
            var hashed = share + @"\panel#2.pfimage";
            var otherType = share + @"\panel.vhdx";
            File.WriteAllText(local, "not a disk");
            File.WriteAllText(hashed, "not a disk");
            File.WriteAllText(otherType, "not a disk");
            try
            {
                var page = wizardService.Show(wizard, new SelectImagePageViewModel());
                var item = page.Devices.Single();
                var messages = new List<string>();
                // The four paths are, in order, a missing file, a local file, a path with a hash
                // and a file with the wrong extension; each is rejected the same way.
                foreach (var path in new[] { share + @"\missing.pfimage", local, hashed, otherType })
                {
                    item.ImagePath = path;
                    messages.Add(item.ValidationMessage);
                }

                Assert.Equal(Enumerable.Repeat(NotValidPath, 4), messages);
                Assert.True(item.ValidationError);
                Assert.False(wizard.NextCommand.CanExecute(null));
            }
            finally
            {
                // The files are removed in finally, so a failed assertion does not leave them
                // behind.
                File.Delete(local);
                File.Delete(hashed);
                File.Delete(otherType);
            }
        }

        [Fact]
        public void TheImageNameMustGiveEachDeviceItsOwnNewFileWithAUsableName()
        {
            var first = Device("SN-1", "6.0.0.100");
            var second = Device("SN-2");
            second.OfflineData.ShellInformationData.ShellVersion = "5.4.1";
            var model = new FactoryResetActionModel(new List<XmlRMDevice> { first, second }, AutoRunType.CaptureCloneImage, "Capture Image");
            var wizard = Wizard(model, AutoRunType.CaptureCloneImage, typeof(ImageNamePageViewModel), typeof(SummaryPageViewModel));
            // No share page is shown here, so the share path is written into each script directly.
            wizard.AutoRunScripts.ForEach(s => s.AutoRunScript.NetworkShareParameters.Path = share);
            var folder = share + @"\";
            Directory.CreateDirectory(folder);
            // These two files make the "taken_" and "clone_" patterns collide with images already
            // on the share.
            File.WriteAllText(Path.Combine(folder, "taken_SN-1.pfimage"), string.Empty);
            File.WriteAllText(Path.Combine(folder, "clone_SN-2_backup.pfimage"), string.Empty);
            try
            {
                var page = wizardService.Show(wizard, new ImageNamePageViewModel());
                var defaultPattern = page.ImageName;
                var warnings = new List<(bool, string)> { (page.IsValid, page.WarningMessage) };
                // The expected results follow this order: an existing file, another existing file,
                // the invalid "@", a space the 6.0.0 device cannot take, and finally a name that
                // passes because the shell version differs per device.
                foreach (var pattern in new[] { "taken_{SERIAL_NUMBER}", "clone_{SERIAL_NUMBER}", "clone@{SERIAL_NUMBER}", "clone {SERIAL_NUMBER}", "clone_{SERIAL_NUMBER}_{SHELL_VERSION}" })
                {
                    page.ImageName = pattern;
                    warnings.Add((page.IsValid, page.WarningMessage));
                }

                // With both serial numbers now SN-1, the next pattern is refused for duplicate
                // serials even though the shell versions still differ.
                second.OfflineData.ShellInformationData.SerialNumber = "SN-1";
                page.ImageName = "same_{SHELL_VERSION}";
                warnings.Add((page.IsValid, page.WarningMessage));

                Assert.Equal("{DATE_YEAR}{DATE_MONTH}{DATE_DAY}_Clone_{DEVICE_NAME}", defaultPattern);
                Assert.Equal(
                    new[]
                    {
                        (false, Strings.Wizard_CaptureImage_ImageNamePageView_WarningSameName),
                        (false, $"{Strings.Wizard_CaptureImage_ImageNamePageView_WarningImageExist} {Path.Combine(folder, "taken_SN-1.pfimage")}"),
                        (false, $"{Strings.Wizard_CaptureImage_ImageNamePageView_WarningImageExist} {Path.Combine(folder, "clone_SN-2_backup.pfimage")}"),
                        (false, "File Name not valid. Check the filename for an invalid char."),
                        (false, "Factory Reset Version 6.0.0 does not support spaces in the image name. Use a different name or update the Factory Reset."),
                        (true, string.Empty),
                        (false, "At least two devices have the same Serial Number. The Wizard needs a unique identifier for each device."),
                    },
                    warnings);
            }
            finally
            {
                // Recursive delete removes the folder and the two files made in it.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TheImageTypeIsBackupOrCloneAndOlderFactoryResetsCannotKeepTheWindowsPassword()
        {
            var model = new FactoryResetActionModel(new List<XmlRMDevice> { Device("SN-1"), Device("SN-2", "6.0.0.218") }, AutoRunType.Unknown, "Capture Image");
            // Starting the wizard as CaptureBackupImage preselects backup.
            var wizard = Wizard(model, AutoRunType.CaptureBackupImage, typeof(SelectImageTypePageViewModel), typeof(ImageNamePageViewModel));
            var newer = Wizard(new FactoryResetActionModel(new List<XmlRMDevice> { Device("SN-3") }, AutoRunType.Unknown, "Capture Image"), AutoRunType.Unknown, typeof(SelectImageTypePageViewModel));

            var page = wizardService.Show(wizard, new SelectImageTypePageViewModel());
            var shown = (page.IsBackupImageEnabled, page.IsCloneImageEnabled, page.IsWindowsPasswordCompatible);
            page.IsCloneImageEnabled = true;
            // With backup and clone both selected the page cannot go forward; exactly one type
            // must be chosen.
            var both = page.CanGoForward;
            page.IsBackupImageEnabled = false;
            var clone = page.CanGoForward;
            // Next writes the chosen CaptureCloneImage into the wizard and into every device's
            // script.
            wizard.NextCommand.Execute(null);
            var newerPage = wizardService.Show(newer, new SelectImageTypePageViewModel());

            Assert.Equal((true, false, false), shown);
            Assert.Equal((false, true), (both, clone));
            Assert.Equal(AutoRunType.CaptureCloneImage, wizard.AutoRunType);
            Assert.All(model.AutoRunScripts, s => Assert.Equal(AutoRunType.CaptureCloneImage, s.AutoRunScript.AutoRunType));
            Assert.Equal((false, true, true), (newerPage.IsBackupImageEnabled, newerPage.IsCloneImageEnabled, newerPage.IsWindowsPasswordCompatible));
        }

        /// <summary>
        /// Gives the script's type, share path, user and stored password, then the plaintext
        /// password kept beside the script, as one tuple for easy comparison.
        /// </summary>
        private static (AutoRunType, string, string, string, string) Script(AutoRunScriptWrapper wrapper)
        {
            var shareParameters = wrapper.AutoRunScript.NetworkShareParameters;
            return (wrapper.AutoRunScript.AutoRunType, shareParameters.Path, shareParameters.Username, shareParameters.Password, wrapper.NetworkSharePasswordPlainText);
        }

        /// <summary>
        /// Returns a channel whose autorun call answers with the given flag, which stands for the
        /// device accepting or refusing the script.
        /// </summary>
        private static FakeChannel<ILanroLin4MaintenanceServiceClient> Channel(bool accept)
        {
            return new FakeChannel<ILanroLin4MaintenanceServiceClient>()
                .Answer("ExecuteFactoryResetAutoRunScriptAsync", args => Task.FromResult(accept));
        }

        /// <summary>
        /// A device on 127.0.0.1 with the settings of a panel (image version 18-123456B, one
        /// network adapter) and the given factory reset.
        /// </summary>
        private static XmlRMDevice Device(string serialNumber, string factoryResetVersion = "6.1.0.0")
        {
            var device = new XmlRMDevice("127.0.0.1", RmDeviceServiceTests.UnusedPort()) { Name = "Panel-" + serialNumber };
            // The online data supplies the serial number and the Factory Reset version that the
            // pages check.
            device.OnlineData.DeviceOnlineData = new DeviceOnlineData { SerialNumber = serialNumber, FactoryResetVersion = factoryResetVersion, ShellVersion = "5.4.0.0" };
            device.OfflineData = new XmlRMDeviceOfflineData
            {
                ShellInformationData = new LanroLinInformation
                {
                    ShellVersion = "5.4.0",
                    SerialNumber = serialNumber,
                    ImageVersion = "18-123456B",
                    ImageDescription = "Panel",
                    GlobalSettings = new GlobalSettingsDataContract { SelectedTouchScreenView = "PCAP" },
                    NetworkAdapterInfo = new[] { new NetworkAdapterInformation { NetworkAdapterName = "Ethernet", IpAddress = "10.0.0.1" } },
                },
            };
            return device;
        }

        /// <summary>
        /// An image wizard of the given pages, holding the action model as the program's wizards
        /// do, with the wizard service its view gives it.
        /// </summary>
        private ImageWizard Wizard(FactoryResetActionModel model, AutoRunType autoRunType, params Type[] pages)
        {
            // AutoRunType is set before any page is shown, because the pages read it when they
            // open.
            var wizard = new ImageWizard(model) { AutoRunType = autoRunType };
            wizard.WizardPageList.AddRange(pages.Select(page => new WizardPageItem { PageType = page }));
            ((ISupportServices)wizard).ServiceContainer.RegisterService(wizardService);
            return wizard;
        }

        /// <summary>
        /// Holds a FactoryResetActionModel as its ActionModel and exposes it through
        /// IAutoRunScriptWizardViewModel, which is how the pages reach the scripts and the chosen
        /// type.
        /// </summary>
        private class ImageWizard : WizardViewModel, IAutoRunScriptWizardViewModel
        {
            public ImageWizard(FactoryResetActionModel model)
                : base(model.Devices)
            {
                ActionModel = model;
            }

            /// <summary>
            /// This returns the model's own list, so changes made through the wizard appear in
            /// model.AutoRunScripts.
            /// </summary>
            public List<AutoRunScriptWrapper> AutoRunScripts => ((FactoryResetActionModel)ActionModel).AutoRunScripts;

            public AutoRunType AutoRunType { get; set; }

            /// <summary>
            /// The explicit interface property casts the base ActionModel, so ActionModel must
            /// always hold a FactoryResetActionModel.
            /// </summary>
            FactoryResetActionModel IAutoRunScriptWizardViewModel.ActionModel
            {
                get => (FactoryResetActionModel)ActionModel;
                set => ActionModel = value;
            }

            /// <summary>
            /// It is written only after a successful share connection, which is why it stays null
            /// after a refusal.
            /// </summary>
            public string LatestNetworkShareUser { get; set; }
        }

        /// <summary>
        /// The shares this program connects to: it records each connection and answers as told.
        /// </summary>
        private class NetworkShares : INetworkShareService
        {
            public bool Accept { get; set; } = true;

            public List<(string, string, string)> Connections { get; } = new List<(string, string, string)>();

            /// <summary>
            /// Every attempt is recorded, refused ones included, before the set answer is returned.
            /// </summary>
            public bool ConnectToNetworkShare(string username, string password, string path)
            {
                Connections.Add((username, password, path));
                return Accept;
            }
        }

        private class InlineDispatcher : IDispatcher
        {
            /// <summary>
            /// Both methods run the action on the calling thread before returning.
            /// </summary>
            public void Invoke(Action action) => action();

            public Task InvokeAsync(Action action)
            {
                action();
                return Task.CompletedTask;
            }
        }
    }
}
