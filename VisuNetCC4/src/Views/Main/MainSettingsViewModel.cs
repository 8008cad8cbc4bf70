/*
 * Holds editable copies of the application settings for the settings view. OnViewLoaded reads the
 * settings object from the singleton settings service and the auto-load flag from the last-project
 * service. It then copies each timeout and the action limit into its own bindable property.
 * OnViewUnloaded writes these properties back into that object and saves it, so OnViewLoaded must
 * run first or the settings object is null. The auto-load flag is also saved immediately whenever
 * it changes. ResetToDefault swaps in the defaults, which are saved on the next unload.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.DataTypes;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Infrastructure.Services;
using VisuNetCC4.Services;

namespace VisuNetCC4.Views.Main
{
    /// <summary>
    /// The view model is meant to be created through DevExpress ViewModelSource, which is why the
    /// constructor is protected. Under that attribute, [Command] exposes ResetToDefault as a
    /// command.
    /// </summary>
    [POCOViewModel]
    public class MainSettingsViewModel : ViewModelBase
    {
        #region Private Member

        private readonly VisuNetCCSettingsService settingsService;
        private readonly ILastProjectService lastProjectService;

        private bool autoLoadLastProject;
        private int openCloseTimeout;
        private int connectionTimeout;
        private int refreshCycleTimeout;
        private int maintenanceAccessTimeout;
        /// <summary>
        /// Working settings object; it is null until OnViewLoaded fills it, and OnViewUnloaded
        /// writes it back.
        /// </summary>
        private VisuNetCcSettings visuNetCcSettings;
        private int maxSimultaneousActions;

        #endregion


        #region ctors

        protected MainSettingsViewModel()
        {
            settingsService = VisuNetCCSettingsService.Instance;

            // In the designer, the view model takes sample values and a NullLastProjectService, so
            // no IoC lookup happens at design time.
            if (IsInDesignMode)
            {
                // some sample data
                OpenCloseTimeout = 1;
                ConnectionTimeout = 2;
                RefreshCycleTimeout = 3;
                MaintenanceAccessTimeout = 4;
                lastProjectService = new NullLastProjectService();
                return;
            }

            // Set real data
            lastProjectService = IoC.Instance.Get<ILastProjectService>();
        }

        #endregion

        #region Public Properties

        public VisuNetCcSettings VisuNetCcSettings
        {
            get => visuNetCcSettings;
            set => SetProperty(ref visuNetCcSettings, value, () => VisuNetCcSettings);
        }

        public bool AutoLoadLastProject
        {
            get => autoLoadLastProject;

            set
            {
                // The service is written only on a real change. Assigning the same value again
                // only goes through SetProperty.
                if (value != autoLoadLastProject)
                {
                    lastProjectService.SetShouldAutoLoadLastProject(value);
                }

                SetProperty(ref autoLoadLastProject, value, () => AutoLoadLastProject);
            }
        }

        public int OpenCloseTimeout
        {
            get => openCloseTimeout;
            set => SetProperty(ref openCloseTimeout, value, () => OpenCloseTimeout);
        }

        public int ConnectionTimeout
        {
            get => connectionTimeout;
            set => SetProperty(ref connectionTimeout, value, () => ConnectionTimeout);
        }

        public int RefreshCycleTimeout
        {
            get => refreshCycleTimeout;
            set => SetProperty(ref refreshCycleTimeout, value, () => RefreshCycleTimeout);
        }
        
        public int MaintenanceAccessTimeout
        {
            get => maintenanceAccessTimeout;
            set => SetProperty(ref maintenanceAccessTimeout, value, () => MaintenanceAccessTimeout);
        }

        public int MaxSimultaneousActions
        {
            get => maxSimultaneousActions;
            set => SetProperty(ref maxSimultaneousActions, value, () => MaxSimultaneousActions);
        }

        #endregion

        #region Events

        public void OnViewLoaded()
        {
            VisuNetCcSettings = settingsService.GetVisuNetCCSettings();
            AutoLoadLastProject = lastProjectService.GetShouldAutoLoadLastProject();
            // These copies rely on VisuNetCcSettings being assigned first, two lines above.
            OpenCloseTimeout = VisuNetCcSettings.OpenCloseTimeout;
            ConnectionTimeout = VisuNetCcSettings.ConnectionTimeout;
            RefreshCycleTimeout = VisuNetCcSettings.RefreshCycleTimeout;
            MaintenanceAccessTimeout = VisuNetCcSettings.MaintenanceAccessTimeout;
            MaxSimultaneousActions = VisuNetCcSettings.MaxSimultaneousActions;
        }

        public void OnViewUnloaded()
        {
            // The flag is written again here even though its setter already saved each change.
            lastProjectService.SetShouldAutoLoadLastProject(AutoLoadLastProject);
            VisuNetCcSettings.OpenCloseTimeout = OpenCloseTimeout;
            VisuNetCcSettings.ConnectionTimeout = ConnectionTimeout;
            VisuNetCcSettings.RefreshCycleTimeout = RefreshCycleTimeout;
            VisuNetCcSettings.MaintenanceAccessTimeout = MaintenanceAccessTimeout;
            VisuNetCcSettings.MaxSimultaneousActions = MaxSimultaneousActions;
            // The whole object, including any values the view does not edit, is handed back to the
            // service to be saved.
            settingsService.SetVisuNetCCSettings(VisuNetCcSettings);
        }

        [Command]
        public void ResetToDefault()
        {
            // Only the in-memory object is replaced here. The settings service receives the
            // defaults when OnViewUnloaded runs.
            VisuNetCcSettings = VisuNetCcSettings.Defaults;
            // The explicit call keeps the service in step even when the property is already true,
            // because the setter skips unchanged values.
            lastProjectService.SetShouldAutoLoadLastProject(true);
            AutoLoadLastProject = true;
            OpenCloseTimeout = VisuNetCcSettings.OpenCloseTimeout;
            ConnectionTimeout = VisuNetCcSettings.ConnectionTimeout;
            RefreshCycleTimeout = VisuNetCcSettings.RefreshCycleTimeout;
            MaintenanceAccessTimeout = VisuNetCcSettings.MaintenanceAccessTimeout;
            MaxSimultaneousActions = VisuNetCcSettings.MaxSimultaneousActions;
        }
        #endregion
    }
}
