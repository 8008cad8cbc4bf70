/*
 * Reads and writes program settings as named values under one HKEY_CURRENT_USER key through the
 * static Registry methods, which take the full key path. GetVisuNetCCSettings builds a whole
 * settings object value by value, and each shortcut property calls it afresh, so every read goes
 * to the registry and sees any change made since. SetVisuNetCCSettings writes each value, and the
 * key is created if it does not exist yet.
 */
using Microsoft.Win32;
using VisuNetCC4.Infrastructure.DataTypes;

namespace VisuNetCC4.Infrastructure.Services
{
    /// <summary>
    /// Keeps the program's settings in the registry key of the last project; a value that is
    /// missing there reads as its default, and an UpdateServerUrl of null is not written.
    /// </summary>
    public class VisuNetCCSettingsService
    {
        private const string keyName = @"HKEY_CURRENT_USER\SOFTWARE\ExampleVendor\VisuNetCC";

        public static VisuNetCCSettingsService Instance { get; } = new VisuNetCCSettingsService();

        /// <summary>
        /// Each of these properties reads all six values to return a single one.
        /// </summary>
        public int OpenCloseTimeout => GetVisuNetCCSettings().OpenCloseTimeout;

        public int ConnectionTimeout => GetVisuNetCCSettings().ConnectionTimeout;

        public int RefreshCycleTimeout => GetVisuNetCCSettings().RefreshCycleTimeout;

        public int MaxSimultaneousActions => GetVisuNetCCSettings().MaxSimultaneousActions;

        public string UpdateServerUrl => GetVisuNetCCSettings().UpdateServerUrl;

        public VisuNetCcSettings GetVisuNetCCSettings()
        {
            var defaults = VisuNetCcSettings.Defaults;
            return new VisuNetCcSettings
            {
                OpenCloseTimeout = Read(nameof(VisuNetCcSettings.OpenCloseTimeout), defaults.OpenCloseTimeout),
                ConnectionTimeout = Read(nameof(VisuNetCcSettings.ConnectionTimeout), defaults.ConnectionTimeout),
                RefreshCycleTimeout = Read(nameof(VisuNetCcSettings.RefreshCycleTimeout), defaults.RefreshCycleTimeout),
                MaintenanceAccessTimeout = Read(nameof(VisuNetCcSettings.MaintenanceAccessTimeout), defaults.MaintenanceAccessTimeout),
                MaxSimultaneousActions = Read(nameof(VisuNetCcSettings.MaxSimultaneousActions), defaults.MaxSimultaneousActions),
                UpdateServerUrl = Read(nameof(VisuNetCcSettings.UpdateServerUrl), defaults.UpdateServerUrl)
            };
        }

        public void SetVisuNetCCSettings(VisuNetCcSettings settings)
        {
            Registry.SetValue(keyName, nameof(VisuNetCcSettings.OpenCloseTimeout), settings.OpenCloseTimeout);
            Registry.SetValue(keyName, nameof(VisuNetCcSettings.ConnectionTimeout), settings.ConnectionTimeout);
            Registry.SetValue(keyName, nameof(VisuNetCcSettings.RefreshCycleTimeout), settings.RefreshCycleTimeout);
            Registry.SetValue(keyName, nameof(VisuNetCcSettings.MaintenanceAccessTimeout), settings.MaintenanceAccessTimeout);
            Registry.SetValue(keyName, nameof(VisuNetCcSettings.MaxSimultaneousActions), settings.MaxSimultaneousActions);
            // Registry.SetValue throws on a null value, so a null URL leaves any stored one as it
            // was.
            if (settings.UpdateServerUrl != null)
            {
                Registry.SetValue(keyName, nameof(VisuNetCcSettings.UpdateServerUrl), settings.UpdateServerUrl);
            }
        }

        private static int Read(string valueName, int defaultValue)
        {
            // GetValue returns the given default when the name is missing and null when the key is
            // missing. The as int? turns that null, or a value stored as another type such as a
            // string, into the default. For example, a string "30" reads as the default, not as
            // 30.
            return Registry.GetValue(keyName, valueName, defaultValue) as int? ?? defaultValue;
        }

        private static string Read(string valueName, string defaultValue)
        {
            // Text uses the same fallback: a missing key, a missing name or a non-string value
            // gives the default.
            return Registry.GetValue(keyName, valueName, defaultValue) as string ?? defaultValue;
        }
    }
}
