/*
 * Checks that MainSettingsViewModel writes its edits to VisuNetCCSettingsService and to the
 * last-project service when its view unloads, reads them back on the next load, and writes
 * defaults after ResetToDefault. Both stores persist beyond the test, so the fixture snapshots
 * them at construction and writes the snapshots back in Dispose.
 */
using System;
using DevExpress.Mvvm.POCO;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.DataTypes;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Infrastructure.Services;
using VisuNetCC4.Services;
using VisuNetCC4.Views.Main;
using Xunit;

namespace VisuNetCC4.Tests.App
{
    [Collection("App")]
    public class SettingsTests : IDisposable
    {
        private readonly LastProjectService lastProject = new LastProjectService();
        /// <summary>
        /// A field initializer, so the snapshot is taken before the test changes anything.
        /// </summary>
        private readonly VisuNetCcSettings saved = VisuNetCCSettingsService.Instance.GetVisuNetCCSettings();
        private readonly bool savedAutoLoad;

        public SettingsTests()
        {
            savedAutoLoad = lastProject.GetShouldAutoLoadLastProject();
            // The view model resolves ILastProjectService from the container, so binding this
            // instance lets the test read what the view model wrote.
            IoC.Instance.Kernel.Bind<ILastProjectService>().ToMethod(context => lastProject);
        }

        public void Dispose()
        {
            VisuNetCCSettingsService.Instance.SetVisuNetCCSettings(saved);
            lastProject.SetShouldAutoLoadLastProject(savedAutoLoad);
        }

        [Fact]
        public void SettingsAreWrittenWhenTheViewClosesAndCanBeReset()
        {
            var settings = ViewModelSource.Create<MainSettingsViewModel>();
            settings.OnViewLoaded();
            settings.MaxSimultaneousActions = 7;
            settings.ConnectionTimeout = 42;
            settings.AutoLoadLastProject = false;
            // The unload is what writes the values; a second view model created afterwards must
            // load them again.
            settings.OnViewUnloaded();

            var reopened = ViewModelSource.Create<MainSettingsViewModel>();
            reopened.OnViewLoaded();
            Assert.Equal((7, 42, false), (reopened.MaxSimultaneousActions, reopened.ConnectionTimeout, reopened.AutoLoadLastProject));
            Assert.Equal(7, VisuNetCCSettingsService.Instance.MaxSimultaneousActions);

            // The reset takes effect only through the following unload, which writes the defaults
            // and turns auto-loading back on.
            reopened.ResetToDefault();
            reopened.OnViewUnloaded();
            Assert.Equal(VisuNetCcSettings.Defaults.MaxSimultaneousActions, VisuNetCCSettingsService.Instance.MaxSimultaneousActions);
            Assert.True(lastProject.GetShouldAutoLoadLastProject());
        }
    }
}
