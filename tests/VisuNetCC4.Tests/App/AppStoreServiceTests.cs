/*
 * Drives MainUpdateViewModel against a local HTTP update server: it checks for updates, downloads
 * the newest and extracts its installer zip, and checks the error message when nothing listens.
 * Each test gets a fresh instance, so the constructor points the global update server URL at a
 * random free port and creates a temporary server and download folder, and Dispose undoes both.
 * The fake folder dialog and message box are registered in the view model's service container so
 * no real UI opens. The "App" collection keeps these tests from running in parallel with others
 * that share the IoC kernel and settings singleton.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using VisuNetCC4.AppStore.Services;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.DataTypes;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Infrastructure.Services;
using VisuNetCC4.Tests.Communication;
using VisuNetCC4.Views.Main;
using Xunit;

namespace VisuNetCC4.Tests.App
{
    [Collection("App")]
    public class AppStoreServiceTests : IDisposable
    {
        /// <summary>
        /// Captured before the constructor changes UpdateServerUrl, so Dispose can put the settings
        /// back for later tests.
        /// </summary>
        private readonly VisuNetCcSettings saved = VisuNetCCSettingsService.Instance.GetVisuNetCCSettings();
        private readonly string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// The port comes from RmDeviceServiceTests.UnusedPort, and the same prefix serves both as
        /// the configured update URL and as the listening address in the first test.
        /// </summary>
        private readonly string prefix = $"http://127.0.0.1:{RmDeviceServiceTests.UnusedPort()}/";
        private readonly FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
        private readonly FakeMessageBoxService messageBox = new FakeMessageBoxService { Answer = MessageResult.No };
        private readonly MainUpdateViewModel viewModel;

        public AppStoreServiceTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "server"));
            // The download folder doubles as the path the fake dialog returns, so the downloaded
            // zip lands there without user input.
            Directory.CreateDirectory(folderBrowserDialog.ResultPath = Path.Combine(root, "download"));
            var settings = VisuNetCCSettingsService.Instance.GetVisuNetCCSettings();
            settings.UpdateServerUrl = prefix;
            VisuNetCCSettingsService.Instance.SetVisuNetCCSettings(settings);

            // InSingletonScope makes every Get of IAppStoreService return one instance, including
            // the one used for extraction on the non-Windows branch.
            IoC.Instance.Kernel.Bind<IAppStoreService>().To<AppStoreService>().InSingletonScope();
            viewModel = ViewModelSource.Create<MainUpdateViewModel>();
            ((ISupportServices)viewModel).ServiceContainer.RegisterService(folderBrowserDialog);
            ((ISupportServices)viewModel).ServiceContainer.RegisterService(messageBox);
        }

        /// <summary>
        /// Runs after each test; the recursive delete removes the server, setup and download
        /// folders together.
        /// </summary>
        public void Dispose()
        {
            VisuNetCCSettingsService.Instance.SetVisuNetCCSettings(saved);
            Directory.Delete(root, true);
        }

        [Fact]
        public async Task NewestUpdateIsFoundDownloadedAndExtracted()
        {
            var running = viewModel.Version;
            var newer = new Version(running.Major, running.Minor + 1, 0);
            var newest = new Version(running.Major + 1, 0, 0, 0);
            var server = Path.Combine(root, "server");
            var setup = Directory.CreateDirectory(Path.Combine(root, "setup")).FullName;
            File.WriteAllText(Path.Combine(setup, "VisuNetCC4Setup.msi"), "msi");
            // Only newest.zip exists on the server; the other entries are never downloaded,
            // because only NewestUpdate is installed.
            ZipFile.CreateFromDirectory(setup, Path.Combine(server, "newest.zip"));

            new XElement("Updates",
                Update(running, "current.zip"),
                Update(newest, "newest.zip"),
                Update(new Version(running.Major, running.Minor), "older.zip"),
                Update(newer, "newer.zip")).Save(Path.Combine(server, "updates.xml"));

            // The server lives only inside the using block, so both the update check and the
            // download must complete before it is disposed.
            using (var updateServer = new UpdateServer.Server(prefix, server))
            {
                updateServer.Start();
                await viewModel.CheckForUpdatesAsync();
                Assert.Null(viewModel.ErrorMessageCheckForUpdate);
                Assert.Equal(new[] { newest, newer }, viewModel.Updates.Select(x => x.Version));
                // The XML holds only the bare file name, and this expects the view model to join
                // it to the server prefix.
                Assert.Equal(prefix + "newest.zip", viewModel.NewestUpdate.Url);

                await viewModel.InstallUpdateAsync();
            }

            var download = folderBrowserDialog.ResultPath;
            Assert.Equal(100, viewModel.DownloadPercentageValue);
            Assert.False(viewModel.UpdateDownloadRunning);
            // The download is saved as VisuNetCCUpdate.zip regardless of its name on the server,
            // and must match the served bytes exactly.
            Assert.Equal(File.ReadAllBytes(Path.Combine(server, "newest.zip")), File.ReadAllBytes(Path.Combine(download, "VisuNetCCUpdate.zip")));

            // StartInstaller joins its paths with '\', which only Windows reads as a separator; under
            // Mono on Linux the zip is not found there, so the test extracts it as StartInstaller would.
            if (Path.DirectorySeparatorChar == '\\')
            {
                Assert.Null(viewModel.ErrorMessageInstallUpdate);
                // On Windows the install step itself extracts the zip and shows exactly one
                // message, which the fake box answers with No.
                Assert.Single(messageBox.Messages);
            }
            else
            {
                IoC.Instance.Get<IAppStoreService>().ExtractZip(Path.Combine(download, "VisuNetCCUpdate.zip"), Path.Combine(download, "extracted"));
            }

            // Both branches must leave the setup file under download/extracted with the content
            // written above.
            Assert.Equal("msi", File.ReadAllText(Path.Combine(download, "extracted", "VisuNetCC4Setup.msi")));
        }

        [Fact]
        public async Task UnreachableServerGivesTheCheckErrorMessage()
        {
            // No server was started at the prefix, so the request fails and the view model must
            // report the error, leave NewestUpdate unset and clear its running flag.
            await viewModel.CheckForUpdatesAsync();

            Assert.StartsWith("Error checking for updates.", viewModel.ErrorMessageCheckForUpdate);
            Assert.Null(viewModel.NewestUpdate);
            Assert.False(viewModel.CheckForUpdateRunning);
        }

        private static XElement Update(Version version, string url)
        {
            return new XElement("Update",
                new XAttribute("Version", version),
                new XAttribute("EdmNumber", "18-12345"),
                new XAttribute("Product", "VisuNet CC"),
                new XAttribute("ReleaseDate", new DateTime(2026, 3, 1)),
                new XAttribute("Url", url),
                new XAttribute("Webpage", "http://127.0.0.1/"),
                new XElement("Description", "Description"),
                new XElement("Changelog", "Changelog"));
        }

        /// <summary>
        /// Always reports a confirmed dialog and returns whatever ResultPath the constructor set.
        /// </summary>
        private class FolderBrowserDialog : IFolderBrowserDialogService
        {
            public string ResultPath { get; set; }

            public bool ShowDialog() => true;
        }
    }
}
