/*
 * Starts the application and reports any exception that reaches the UI dispatcher unhandled. On
 * startup it sets up the IoC container and starts the action background thread. It then sets where
 * views are looked up, applies the theme and makes WPF use the current culture. After that it
 * shows the main window, loads an initial project when needed and starts device monitoring. The
 * exception handler logs the error and shows a shortened message box.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Core;
using VisuNetCC4.CommunicationServices.Monitoring;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Interfaces;
using VisuNetCC4.ProfileDialogs;
using VisuNetCC4.Services;
using VisuNetCC4.Views.Main;

namespace VisuNetCC4
{
    public partial class App
    {
        private void OnAppStartup(object sender, StartupEventArgs e)
        {
            // This must run first, since every later IoC.Instance.Get call resolves from the
            // container it builds.
            IoCInitializer.InitializeIoC();
            IoC.Instance.Get<IActionService>().StartActionBackgroundThread();

            // Views are looked up in this assembly and in the one holding EditProfileBaseView, so
            // views defined in either can be found.
            ViewLocator.Default = new ViewLocator(new[] { typeof(App).Assembly, typeof(EditProfileBaseView).Assembly });
            this.UpdateThemeName();

            // Overriding the Language default for FrameworkElement and for Run makes bindings and
            // text format numbers and dates by the user's current culture.
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(Run),
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));

            MainWindow mainWindow = IoC.Instance.Get<MainWindow>();
            mainWindow.Show();

            // The as-cast yields null if the DataContext is not a MainWindowViewModel, and that
            // null is passed on unchanged.
            MainWindowViewModel mainWindowViewModel = mainWindow.DataContext as MainWindowViewModel;
            // The startup event args go to the loader, which decides whether a project is loaded.
            IoC.Instance.Get<InitialProjectLoader>().LoadInitialProjectIfNecessary(mainWindowViewModel, e);
            IoC.Instance.Get<IRmDeviceMonitoringService>().Start();
        }

        private void UpdateThemeName()
        {
            ApplicationThemeHelper.UpdateApplicationThemeName();
        }

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Invisible helper window so the message box has an owner.
            Window helperWindow = new Window
            {
                AllowsTransparency = true,
                Background = Brushes.Transparent,
                WindowStyle = WindowStyle.None,
                Top = 0,
                Left = 0,
                Width = 1,
                Height = 1,
                ShowInTaskbar = false
            };
            helperWindow.Show();

            string exceptionText = e.Exception.ToString();
            // The text shown is capped at 2000 characters. A 5000-character trace shows its first
            // 2000, and a 300-character one shows in full.
            int length = Math.Min(2000, exceptionText.Length);

            Log.Fatal(this, "Dispatcher Unhandled Exception", e.Exception);
            MessageBox.Show(exceptionText.Substring(0, length), "App.OnDispatcherUnhandledException()", MessageBoxButton.OK, MessageBoxImage.Error);

            // The helper window closes only after the modal message box returns.
            helperWindow.Close();
        }
    }
}
