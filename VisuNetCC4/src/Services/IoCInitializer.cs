/*
 * Configures the shared Ninject kernel from IoC.Instance, mapping interfaces and concrete classes
 * to implementations, most of them in singleton scope. Resolving any interface listed here works
 * only after InitializeIoC has run, and a static flag makes repeat calls return at once. The
 * factory bindings capture the kernel and resolve their dependencies when they are invoked, not
 * when they are bound. ResetIoCInitializer clears only the flag, so a later InitializeIoC adds
 * every binding again to whatever kernel IoC.Instance then holds.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Ninject;
using System;
using VisuNetCC4.AppStore.Services;
using VisuNetCC4.Commands;
using VisuNetCC4.Converter;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.CommunicationServices.Monitoring;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Infrastructure.Services;
using VisuNetCC4.Interfaces;
using VisuNetCC4.Models;
using VisuNetCC4.Models.ProfileVersioning;
using VisuNetCC4.Models.ServiceVersioning;
using VisuNetCC4.PersistenceVersioning;
using VisuNetCC4.ProfileDialogs.Services;
using VisuNetCC4.Shared.Interfaces;
using VisuNetCC4.Shared.Services;
using VisuNetCC4.Views.Main;
using VisuNetCC4.Views.RMDevices;

namespace VisuNetCC4.Services
{
    /// <summary>
    /// Registers all services in the shared kernel once per process; ResetIoCInitializer allows
    /// registering again.
    /// </summary>
    public class IoCInitializer
    {
        /// <summary>
        /// Static, so one guard covers every caller in the process until ResetIoCInitializer clears
        /// it.
        /// </summary>
        private static bool alreadyInitialized;

        public static void InitializeIoC()
        {
            if (alreadyInitialized) return;
            // Set before any binding is made, so a call that throws partway through is not retried
            // by a later InitializeIoC.
            alreadyInitialized = true;

            // The lambdas below capture this local and call Get on it later, so they always
            // resolve from this same kernel.
            var Kernel = IoC.Instance.Kernel;

            // No singleton scope is needed here, because each resolve returns the one
            // Messenger.Default instance.
            Kernel.Bind<IMessenger>().ToMethod(context => Messenger.Default);
            // Transient binding, so each request builds a new DialogService; the same holds for
            // the message box service below.
            Kernel.Bind<DevExpress.Mvvm.IDialogService>().To<Services.DialogService>();
            Kernel.Bind<IMessageBoxService>().To<DXMessageBoxService>();
            // Singleton scope means the first resolve creates the instance and every later resolve
            // from this kernel returns it.
            Kernel.Bind<IDispatcher>().To<Dispatcher>().InSingletonScope();
            Kernel.Bind<ILogService>().To<LogService>().InSingletonScope();
            Kernel.Bind<ServiceVersionConverter>().ToSelf();
            Kernel.Bind<ProfileConverterService>().ToSelf().InSingletonScope();
            Kernel.Bind<IPersistenceVersionConverter>().To<PersistenceVersionConverter>();
            Kernel.Bind<IRmDeviceMonitoringService>().To<DispatchingRmDeviceAsyncMonitoringService>().InSingletonScope();
            Kernel.Bind<RmDeviceServiceLocator>().ToSelf().InSingletonScope();
            Kernel.Bind<IRmDeviceMonitoringServiceSettingProvider>().To<VisuNetCcSettingsServiceRmDeviceMonitoringServiceSettingProvider>().InSingletonScope();
            Kernel.Bind<IEnterRmPasswordPrompter>().To<EnterRmPasswordPrompter>().InSingletonScope();
            Kernel.Bind<ISingleSignOnService>().To<SingleSignOnService>();
            // ProjectService and IRmDeviceLister resolve to one shared instance, so the monitor
            // polls the same device list the UI edits.
            Kernel.Bind<ProjectService, IRmDeviceLister>()
                .To<ProjectService>()
                .InSingletonScope();
            Kernel.Bind<PrivilegeService>().ToSelf().InSingletonScope();
            // These are two separate singleton bindings, so the interface and the concrete class
            // each yield their own LastProjectService instance.
            Kernel.Bind<ILastProjectService>().To<LastProjectService>().InSingletonScope();
            Kernel.Bind<LastProjectService>().ToSelf().InSingletonScope();
            Kernel.Bind<InitialProjectLoader>().ToSelf().InSingletonScope();
            Kernel.Bind<ProjectLoader>().ToSelf().InSingletonScope();

            // The wizard commands are singletons, so every view that resolves one shares the same
            // command object and its state.
            Kernel.Bind<ConvertWizardCommand>().ToSelf().InSingletonScope();
            Kernel.Bind<DownloadWizardCommand>().ToSelf().InSingletonScope();
            Kernel.Bind<UploadWizardCommand>().ToSelf().InSingletonScope();
            Kernel.Bind<ShutdownWizardCommand>().ToSelf().InSingletonScope();
            Kernel.Bind<RestartWizardCommand>().ToSelf().InSingletonScope();
            Kernel.Bind<DeleteDevicesCommand>().ToSelf().InSingletonScope();
            Kernel.Bind<BroadcastMessageCommand>().ToSelf().InSingletonScope();
            Kernel.Bind<CleanupWizardCommand>().ToSelf().InSingletonScope();

            // Returns a factory and resolves its dependencies on each call, so every device gets a
            // new view model built on the shared singletons.
            Kernel.Bind<Func<XmlRMDevice, DeviceViewModel>>()
                .ToMethod(context =>
                {
                    // Each invocation of the returned delegate calls Kernel.Get anew, and since
                    // the services it asks for are singletons, every DeviceViewModel shares the
                    // same ProjectService and PrivilegeService.
                    return rm => DeviceViewModel.Create(
                        rm,
                        Kernel.Get<IMessenger>(), 
                        Kernel.Get<DevExpress.Mvvm.IDialogService>(),
                        Kernel.Get<ProjectService>(),
                        Kernel.Get<PrivilegeService>(),
                        Kernel.Get<RmDeviceServiceLocator>()
                    );
                });

            // Not a singleton: each resolve creates a new view model.
            Kernel.Bind<MainWindowViewModel>()
                .ToMethod(context =>
                {
                    // Every dependency is fetched through Kernel.Get at resolve time, so a
                    // MainWindowViewModel resolved before InitializeIoC runs does not use these
                    // bindings.
                    return MainWindowViewModel.Create(
                        Kernel.Get<IMessenger>(),
                        Kernel.Get<ProjectService>(),
                        Kernel.Get<ILastProjectService>(),
                        Kernel.Get<PrivilegeService>(),
                        Kernel.Get<LoadProjectCommand>(),
                        Kernel.Get<ChangeUserCommand>()
                        );
                });

            // As a singleton, MainWindow and the dependencies it receives are built once, on its
            // first resolve.
            Kernel.Bind<MainWindow>().ToSelf().InSingletonScope();
            
            Kernel.Bind<IAppStoreService>().To<AppStoreService>().InSingletonScope();
            Kernel.Bind<FirmwareUpdateService>().ToSelf().InSingletonScope();
            Kernel.Bind<ISecureTunnelClientService>().To<SecureTunnelClientService>().InSingletonScope();
            Kernel.Bind<CertificateValidationService>().ToSelf().InSingletonScope();
            Kernel.Bind<UploadService>().ToSelf().InSingletonScope();
            Kernel.Bind<LicenseChecker>().ToSelf().InSingletonScope();
            Kernel.Bind<ApplyImageWizardCommand>().ToSelf().InSingletonScope();
            Kernel.Bind<CaptureImageWizardCommand>().ToSelf().InSingletonScope();
            Kernel.Bind<NetworkAdapterConverter>().ToSelf().InSingletonScope();
            Kernel.Bind<INetworkShareService>().To<NetworkShareService>().InSingletonScope();
            // Singleton scope gives every caller one ActionService, so all added tasks share one
            // list, one queue and one background thread.
            Kernel.Bind<IActionService>().To<ActionService>().InSingletonScope();
            // Like ProjectService, this binds both the interface and the class to one shared
            // FactoryResetStateService instance.
            Kernel.Bind<IFactoryResetStateService, FactoryResetStateService>().To<FactoryResetStateService>().InSingletonScope();
            Kernel.Bind<FirmwareUpdateInfoServiceCC>().ToSelf().InSingletonScope();
        }

        public static void ResetIoCInitializer ()
        {
            // Only the flag is cleared; bindings already added to the kernel stay in place.
            alreadyInitialized = false;
        }
    }
}
