using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Models;
using VisuNetCC4.Shared.Helper;
using VisuNetCC4.Tests.Communication;
using VisuNetLanroLin4ServiceClient.Interfaces;
using VisuNetServiceContracts;

namespace VisuNetCC4.Tests.App
{
    /// <summary>
    /// Answers each dialog with its first command, after letting the test fill in the view model;
    /// a first command that cannot execute or that cancels gives the cancel command.
    /// </summary>
    internal class FakeDialogService : IDialogService
    {
        public Action<object> FillIn { get; set; } = vm => { };

        public List<string> Shown { get; } = new List<string>();

        public UICommand ShowDialog(IEnumerable<UICommand> dialogCommands, string title, string documentType, object viewModel, object parameter, object parentViewModel)
        {
            Shown.Add(documentType);
            FillIn(viewModel);
            var ok = dialogCommands.First();
            var args = new CancelEventArgs();
            if (ok.Command != null && !ok.Command.CanExecute(args))
            {
                // The dialog's OK button is disabled.
                return dialogCommands.Single(c => c.IsCancel);
            }

            ok.Command?.Execute(args);
            return args.Cancel ? dialogCommands.Single(c => c.IsCancel) : ok;
        }
    }

    internal class FakeNavigationService : INavigationService
    {
        public List<string> Shown { get; } = new List<string>();

        public void Navigate(string viewType, object viewModel, object param, object parentViewModel, bool saveToJournal)
        {
            Shown.Add(viewType);
        }
    }

    internal class FakeMessageBoxService : IMessageBoxService
    {
        public List<string> Messages { get; } = new List<string>();

        public MessageResult Answer { get; set; } = MessageResult.OK;

        public MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult)
        {
            Messages.Add(messageBoxText);
            return Answer;
        }
    }

    /// <summary>
    /// A channel of the device (T is its client interface) that answers the calls the test
    /// gives answers for, fails the others, and records the names of the calls.
    /// </summary>
    internal class FakeChannel<T> : RealProxy, IRemotingTypeInfo
    {
        private readonly Dictionary<string, Func<object[], object>> answers = new Dictionary<string, Func<object[], object>>();

        public FakeChannel()
            : base(typeof(T))
        {
        }

        public List<string> Calls { get; } = new List<string>();

        public T Channel => (T)GetTransparentProxy();

        public string TypeName { get; set; } = typeof(T).FullName;

        public FakeChannel<T> Answer(string method, Func<object[], object> answer)
        {
            answers[method] = answer;
            return this;
        }

        public bool CanCastTo(Type fromType, object o) => fromType.IsAssignableFrom(typeof(T));

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            if (!call.MethodName.StartsWith("get_"))
            {
                Calls.Add(call.MethodName);
            }

            return answers.TryGetValue(call.MethodName, out var answer)
                ? new ReturnMessage(answer(call.Args), null, 0, call.LogicalCallContext, call)
                : new ReturnMessage(new NotSupportedException(call.MethodName), call);
        }
    }

    /// <summary>
    /// The wizard service a wizard's view gives it: it records the pages the wizard navigates to.
    /// </summary>
    internal class FakeWizardService : IWizardService
    {
        public List<string> Shown { get; } = new List<string>();

        public object Current { get; set; }

        public void Navigate(string documentType, object viewModel, object parameter, object parentViewModel)
        {
            Shown.Add(documentType);
        }

        /// <summary>
        /// Shows the page in the wizard, as the view does when the wizard navigates to it: the
        /// page shown before is unloaded.
        /// </summary>
        public T Show<T>(Wizards.WizardViewModel wizard, T page)
            where T : Wizards.PageViewModelBase
        {
            (Current as Wizards.PageViewModelBase)?.UnloadedCommand.Execute(null);
            ((ISupportParentViewModel)page).ParentViewModel = wizard;
            Current = page;
            page.LoadedCommand.Execute(null);
            return page;
        }
    }

    /// <summary>
    /// The devices and channels the app tests give the program: a device on an unused port (one
    /// that cannot be reached) with the settings of service 2.4 and no licence key, and fake
    /// channels in place of those Mono's WCF cannot open.
    /// </summary>
    internal static class FakeDevice
    {
        public static XmlRMDevice Device(string serviceVersion = "2.4")
        {
            var device = new XmlRMDevice("127.0.0.1", RmDeviceServiceTests.UnusedPort());
            device.OnlineData.CurrentServiceVersion = serviceVersion;
            device.OnlineData.DeviceOnlineData = new DeviceOnlineData { SerialNumber = "SN-" + device.Port, ShellVersion = "5.2.0" };
            device.OfflineData = new XmlRMDeviceOfflineData
            {
                LastServiceVersion = "2.4",
                UpdatedServiceVersion = "2.5",
                LastSynchronizationTime = new DateTime(2024, 1, 2),
                ShellInformationData = Settings(),
            };
            return device;
        }

        public static LanroLinInformation Settings()
        {
            return new LanroLinInformation
            {
                ShellVersion = "5.2.0",
                LicenseKeys = new string[0],
                AvailableProfileTypes2 = new List<ProfileTypeInformation>
                {
                    new ProfileTypeInformation { Type = "Free", RequiredLicense = 0 },
                    new ProfileTypeInformation { Type = "Pro", RequiredLicense = (uint)LicenseInfoEnum.Professional },
                },
                ProfilesInfo = new[]
                {
                    new ProfileInformation { Name = "Line", Type = "Free", AssemblyVersion = "2.5" },
                    new ProfileInformation { Name = "Office", Type = "Pro", AssemblyVersion = "2.5" },
                    new ProfileInformation { Name = "Old", Type = "Unknown", AssemblyVersion = "2.5" },
                },
                SecuritySettings = new SecuritySettingsDataContract
                {
                    AdministratorPassword = Convert.ToBase64String(AesEncryption.EncryptStringToBytes("admin")),
                    AutoLogoutAdministratorIdleMinutes = 30,
                },
                VisunetCCSettings = new VisunetCCSettingsDataContract { MaxClockSkewMinutes = 30 },
                Theme = new ThemeDataContract { SelectedLogo = "logo.png", AvailableLogos = new List<string> { "logo.png" }, AvailableWallpapers = new List<string>() },
            };
        }

        /// <summary>
        /// Puts a fake regular channel, of a device running the service version, in the device's
        /// service.
        /// </summary>
        public static FakeChannel<ILanroLin4ServiceClient> Connect(RmDeviceServiceLocator locator, XmlRMDevice device, string serviceVersion = "2.4")
        {
            var client = new FakeChannel<ILanroLin4ServiceClient>()
                .Answer("get_RemoteAddress", args => new EndpointAddress($"net.tcp://{device.HostName}:{device.Port}/"))
                .Answer("GetServiceVersionAsync", args => Task.FromResult(serviceVersion));
            typeof(RmDeviceService).GetField("_client", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(locator.GetInstance(device), client.Channel);
            return client;
        }

        public static FakeChannel<ILanroLin4MaintenanceServiceClient> MaintenanceChannel()
        {
            return new FakeChannel<ILanroLin4MaintenanceServiceClient>()
                .Answer("EnterMaintenanceModeAsync", args => Task.FromResult(EnterMaintenanceModeResponse.Successful))
                .Answer("LeaveMaintenanceModeAsync", args => Task.CompletedTask);
        }

        public static IEnumerable<string> Lines(string message) => message.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
    }
}
