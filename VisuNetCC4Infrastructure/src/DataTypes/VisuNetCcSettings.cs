namespace VisuNetCC4.Infrastructure.DataTypes
{
    /// <summary>
    /// The program's settings; the timeouts are in seconds. UpdateServerUrl is the base address
    /// of the server the update check asks.
    /// </summary>
    public class VisuNetCcSettings
    {
        public int OpenCloseTimeout { get; set; }

        public int ConnectionTimeout { get; set; }

        public int RefreshCycleTimeout { get; set; }

        public int MaintenanceAccessTimeout { get; set; }

        public int MaxSimultaneousActions { get; set; }

        public string UpdateServerUrl { get; set; }

        public static VisuNetCcSettings Defaults => new VisuNetCcSettings
        {
            OpenCloseTimeout = 10,
            ConnectionTimeout = 30,
            RefreshCycleTimeout = 10,
            MaintenanceAccessTimeout = 60,
            MaxSimultaneousActions = 5,
            UpdateServerUrl = "http://127.0.0.1:8090/"
        };
    }
}
