namespace VisuNetCC4.ProfileDialogs
{
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.DataAnnotations;
    using System.Collections.Generic;

    /// <summary>
    /// The auto-connection options view model.
    /// </summary>
    [POCOViewModel]
    public class AutoConnectViewModel : ViewModelBase
    {
        /// <summary>
        /// Gets or sets the selected options for backup connections.
        /// </summary>
        public virtual IList<BackupConnectionOption> BackupConnectionOptions { get; set; }

        /// <summary>
        /// Gets or sets the selected backup connection profile.
        /// </summary>
        public virtual BackupConnectionOption SelectedBackupConnection { get; set; }

        /// <summary>
        /// Gets or sets a flag whether auto-connection should be enabled.
        /// </summary>
        public virtual bool AutoConnectEnabled { get; set; }

        /// <summary>
        /// Gets or sets the auto-connection count-down.
        /// </summary>
        public virtual uint AutoConnectCountDown { get; set; }

        /// <summary>
        /// Gets or sets a flag whether to enable a backup connection.
        /// </summary>
        public virtual bool BackupConnectionEnabled { get; set; }

        /// <summary>
        /// Gets or sets the count-down for the backup connection.
        /// </summary>
        public virtual uint BackupConnectionCountdown { get; set; }

        /// <summary>
        /// Gets or sets a flag whether to enable the retry options.
        /// </summary>
        public virtual bool EnableRetry { get; set; }

        /// <summary>
        /// Gets or sets the retry count.
        /// </summary>
        public virtual uint RetryCount { get; set; }

        /// <summary>
        /// Gets or sets the retry count-down.
        /// </summary>
        public virtual uint RetryCountdown { get; set; }

        /// <summary>
        /// Gets or sets a flag whether the auto-connect options are visible.
        /// </summary>
        public virtual bool AutoConnectVisible { get; set; } = true;

        /// <summary>
        /// Gets or sets a flag wether the retry options are visible.
        /// </summary>
        public virtual bool RetryVisible { get; set; } = true;

        /// <summary>
        /// Gets or sets a flag wether the backup connection options are visible.
        /// </summary>
        public virtual bool BackupVisible { get; set; } = true;
    }
}
