/*
 * Checks for and installs application updates. CheckForUpdatesAsync sends the running file version
 * to the app-store service, sorts the returned updates from newest to oldest and keeps the first
 * one. InstallUpdateAsync asks for a folder and downloads that update's archive there, reporting
 * progress. StartInstaller then extracts it, requires exactly one .msi file and, after the user
 * confirms, starts msiexec on it. Failures become bound error-message properties, not exceptions,
 * and loading or unloading the view clears earlier results.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.DataTypes;
using VisuNetCC4.Infrastructure.Interfaces;

namespace VisuNetCC4.Views.Main
{
    /// <summary>
    /// DevExpress generates a subclass in which the virtual properties raise change notifications
    /// and the async methods become async commands. GetAsyncCommand relies on that to reach each
    /// command's cancellation token.
    /// </summary>
    [POCOViewModel]
    public class MainUpdateViewModel : ViewModelBase
    {
        private IAppStoreService appStoreService;

        /// <summary>
        /// Both services are looked up from the view's registered services on every access, not
        /// cached.
        /// </summary>
        protected IFolderBrowserDialogService FolderBrowserDialogService => this.GetService<IFolderBrowserDialogService>();

        protected IMessageBoxService MessageBoxService => this.GetService<IMessageBoxService>();

        public virtual VisuNetCCUpdate NewestUpdate { get; protected set; }
        public virtual List<VisuNetCCUpdate> Updates { get; protected set; }

        public virtual string FolderBrowserDialogServiceDescription { get; protected set; }
        public virtual bool CheckForUpdateRunning { get; protected set; }
        public virtual bool UpdateDownloadRunning { get; protected set; }
        public virtual int DownloadPercentageValue { get; protected set; }
        public virtual string DownloadSize { get; protected set; }

        public virtual string ErrorMessageInstallUpdate { get; protected set; }
        public virtual string ErrorMessageCheckForUpdate { get; protected set; }
        public virtual string NoUpdateFoundMessage { get; protected set; }

        /// <summary>
        /// Fixed archive name inside the chosen folder; StartInstaller rebuilds the same path to
        /// extract it.
        /// </summary>
        private readonly string fileName = "VisuNetCCUpdate.zip";

        /// <summary>
        /// Recomputed on every access from the executing assembly's version info.
        /// </summary>
        public Version Version => GetFileVersionOfAssembly();

        #region Constructors
        public MainUpdateViewModel()
        {
            appStoreService = IoC.Instance.Get<IAppStoreService>();
        }
        #endregion

        #region Events
        /// <summary>
        /// Clears messages and results so a returning user never sees a stale check or error.
        /// </summary>
        public void OnViewLoaded()
        {
            ErrorMessageCheckForUpdate = null;
            ErrorMessageInstallUpdate = null;
            NoUpdateFoundMessage = null;
            NewestUpdate = null;
            Updates?.Clear();
        }

        public void OnViewUnloaded()
        {
            NewestUpdate = null;
            Updates?.Clear();
        }
        #endregion

        #region Commands
        #region InstallUpdate

        public async Task InstallUpdateAsync()
        {
            ErrorMessageInstallUpdate = null;

            // Must only run after CheckForUpdatesAsync has set NewestUpdate, since its Url is read
            // directly.
            VisuNetCCUpdate latestUpdate = NewestUpdate;
            string resultPath = "";
            string url = latestUpdate.Url;
            FolderBrowserDialogServiceDescription = "Select the download folder.";
            if (FolderBrowserDialogService.ShowDialog())
            {
                resultPath = FolderBrowserDialogService.ResultPath;
            }

            // A cancelled dialog leaves the path empty, and an update without a URL cannot be
            // downloaded; either case ends here without touching the progress state.
            if (string.IsNullOrEmpty(resultPath) || latestUpdate.Url == null)
                return;
            
            // The token comes from this command's own CancellationTokenSource, so cancelling the
            // command also cancels the download passed below.
            CancellationToken cancellationToken = this.GetAsyncCommand(x => x.InstallUpdateAsync()).CancellationTokenSource.Token;
            cancellationToken.ThrowIfCancellationRequested();

            UpdateDownloadRunning = true;
            DownloadPercentageValue = 0;

            try
            {
                await appStoreService.DownloadFileFromEDMAsync(url, Path.Combine(resultPath, fileName),
                    x =>
                    {
                        // The reported value is scaled by 100 and truncated. For example, 0.375
                        // becomes 37.
                        DownloadPercentageValue = (int)(x.DownloadPercentage * 100);
                        Log.Debug(this, x.DownloadPercentage.ToString());
                    }, cancellationToken);
                // The installer starts only after the download finishes. Its exceptions are also
                // caught below and shown as a download error.
                StartInstaller(resultPath);
            }
            catch (Exception e)
            {
                ErrorMessageInstallUpdate = "Error downloading update." 
                                            + Environment.NewLine 
                                            + "Please download Update manually from the Dordevel+Quadalio website." 
                                            + Environment.NewLine 
                                            + e.Message;
            }
            // This is reached after both success and a caught failure, so the running flag is
            // always reset on those paths.
            UpdateDownloadRunning = false;
        }

        public async Task CheckForUpdatesAsync()
        {
            CheckForUpdateRunning = true;
            
            ErrorMessageCheckForUpdate = null;
            NoUpdateFoundMessage = null;

            CancellationToken cancellationToken = this.GetAsyncCommand(x => x.CheckForUpdatesAsync()).CancellationTokenSource.Token;
            cancellationToken.ThrowIfCancellationRequested();

            try
            {
                // order by descending version
                List<VisuNetCCUpdate> updates = await appStoreService.GetCCUpdatesAsync(Version, cancellationToken);
                // Sorting a copy puts the highest version at index 0. For example, 4.1, 4.3 and
                // 4.2 give [4.3, 4.2, 4.1].
                Updates = new List<VisuNetCCUpdate>(updates.OrderByDescending(x => x.Version));
            
                if (Updates.Any())
                {
                    NewestUpdate = Updates[0];
                }
                else
                {
                    NewestUpdate = null;
                    // An empty result is shown as "up to date", not as an error.
                    NoUpdateFoundMessage = "No update found. VisuNet CC is up to date.";
                }
            }
            catch (Exception exception)
            {
                // The exception's message is appended so the user sees the cause; the exception is
                // not logged here.
                ErrorMessageCheckForUpdate = "Error checking for updates." 
                                            + Environment.NewLine 
                                            + "Please check for Updates manually on the Dordevel+Quadalio website." 
                                            + Environment.NewLine 
                                            + exception.Message;
            }
            CheckForUpdateRunning = false;
        }
        #endregion
        #region OpenWebpage

        public void OpenWebpage()
        { 
            Process.Start(NewestUpdate.Webpage);
        }

        /// <summary>
        /// Under the DevExpress POCO convention, this Can method gates the OpenWebpage command, so
        /// the command stays disabled without a newest update or its webpage.
        /// </summary>
        public bool CanOpenWebpage()
        {
            return !string.IsNullOrEmpty(NewestUpdate?.Webpage);
        }

        #endregion

        #endregion

        #region Private Methods
        /// <summary>
        /// Prefers the Win32 file version of the assembly and falls back to its assembly version
        /// when that string does not parse. If reading either throws, it logs the error and returns
        /// 4.0.0.
        /// </summary>
        private Version GetFileVersionOfAssembly()
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();

                if (Version.TryParse(FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion, out Version fileVersion))
                    return fileVersion;

                return assembly.GetName().Version;
            }
            catch (Exception exception)
            {
                Log.Error(this, "Could not parse File Version from Assembly.", exception);
            }

            return new Version(4, 0, 0);
        }

        private void StartInstaller(string resultPath)
        {
            // The extract folder is deleted and recreated, so files from an earlier extraction
            // cannot affect the .msi count below.
            string extractedPath = resultPath +"\\extracted";
            if (Directory.Exists(extractedPath))
            {
                Directory.Delete(extractedPath, true);
            }
            Directory.CreateDirectory(extractedPath);
            appStoreService.ExtractZip(resultPath + "\\" +fileName, extractedPath);
            string[] installerFiles = Directory.GetFiles(extractedPath,"*.msi");
            // Zero or several .msi files stop the install. This is only logged, and the user sees
            // no message.
            if ( installerFiles.Length != 1)
            {
                Log.Error(this, $"There is no msi file inside the extractedPath. Or there are more than one msi file. File count: {installerFiles.Length}.");
                return;
            }
            // Of Yes, No and Cancel, only Yes starts the installer.
            MessageResult result =
                MessageBoxService.ShowMessage("Do you want to install the downloaded Update?", "Install",
                    MessageButton.YesNoCancel, MessageIcon.Question);
            if (result == MessageResult.Yes)
            {
                // msiexec /i runs the single found package, with its path quoted for spaces.
                // Disposing the Process object only releases its handle; the installer keeps
                // running.
                using (Process process = new Process
                {
                    StartInfo =
                    {
                        FileName = "msiexec", 
                        WorkingDirectory = extractedPath,
                        Arguments = " /i \"" + installerFiles[0] + "\""
                    }
                })
                {
                    process.Start();
                }
            }
        }
        #endregion
    }
}
