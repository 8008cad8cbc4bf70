/*
 * Converts a device's stored offline settings to match the service version the device currently
 * runs, after the user confirms in a dialog that also supplies the license keys. Execute checks
 * the offline data, stores the device and dialog view model in fields, and on Convert awaits
 * ConvertSettings, which reads both fields. ConvertSettings fetches offline data from the device
 * and upgrades or downgrades the stored data against it, depending on how the versions compare. It
 * then converts the profiles to the resulting version and replaces the device's offline data.
 * Failures are logged, not thrown.
 */
namespace VisuNetCC4.Commands.RMDevice
{
    using System.Linq;
    using System.Threading.Tasks;
    using CommunicationServices;
    using DevExpress.Mvvm;
    using Infrastructure;
    using Models;
    using Models.ProfileVersioning;
    using Models.ServiceVersioning;
    using VisuNetCC4.Dialogs;
    using VisuNetCC4.Properties;

    internal class ConvertSettingsCommand
    {
        private readonly IDialogService _dialogService;
        private XmlRMDevice _device;
        private ConvertSettingsDialogViewModel _vm;

        public ConvertSettingsCommand(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        /// <summary>
        /// Always true; no state is checked.
        /// </summary>
        public bool CanConvertSettings()
        {
            return true;
        }

        public async Task ConvertSettings()
        {
            try
            {
                var serviceLocator = IoC.Instance.Get<RmDeviceServiceLocator>();
                var shellServiceClient = serviceLocator.GetInstance(_device);
                var serviceVersionConverter = IoC.Instance.Get<ServiceVersionConverter>();
                var profileVersionConverter = IoC.Instance.Get<ProfileConverterService>();

                // Reads offline data from the device through its service client to serve as the
                // conversion baseline; without shell data in it, the method logs and returns with
                // nothing changed.
                var deviceFactorySettings = await shellServiceClient.GetXMLRMDeviceOfflineDataAsync();
                if (deviceFactorySettings == null ||
                    deviceFactorySettings.ShellInformationData == null)
                {
                    Log.Error(this, "Could not load the current offline Data of the device.", null);
                    return;
                }
                XmlRMDeviceOfflineData convertedData;
                // Picks the direction by comparing versions: current 2.1 against last 2.0
                // upgrades, 1.9 against 2.0 downgrades, and equal versions take the upgrade path.
                // System.Version throws on a malformed string, which the catch below logs.
                if (new System.Version(_device.OnlineData.CurrentServiceVersion) >= new System.Version(_device.OfflineData.LastServiceVersion))
                {
                    convertedData = serviceVersionConverter.UpdateLanroLinInformationForConverting(
                        _device.OfflineData, deviceFactorySettings, _device.OnlineData.CurrentServiceVersion);
                }
                else
                {
                    convertedData = serviceVersionConverter.DowngradeLanroLinInformationForConverting(
                        _device.OfflineData, deviceFactorySettings, _device.OnlineData.CurrentServiceVersion);
                }

                // Profiles are converted against the profile types carried in the converted data,
                // to the version that data now records.
                VisuNetServiceContracts.ProfileInformation[] config = profileVersionConverter.ConvertMultipleProfiles(
                    convertedData.ShellInformationData.ProfilesInfo,
                    convertedData.ShellInformationData.AvailableProfileTypes2,
                    new System.Version(convertedData.LastServiceVersion));

                var finalData = serviceVersionConverter.UpdateLanroLinInformationForProject(convertedData);
                // The converted profiles and the license keys from the dialog replace the profile
                // and license arrays on the final data.
                finalData.ShellInformationData.ProfilesInfo = config;
                finalData.ShellInformationData.LicenseKeys = _vm.Licenses.ToArray();
                // The device's offline data is assigned only here, near the end, so any earlier
                // exception leaves the previous data in place.
                _device.OfflineData = finalData;
                _device.CanUploadOnceWithoutLicense = false;
            }
            catch (System.Exception e)
            {
                Log.Error(this, "Could not convert Data. See Exception Message.", e);
            }
        }

        /// <summary>
        /// Executes the Conversion.
        /// </summary>
        /// <param name="device">The device.</param>
        public async Task Execute(XmlRMDevice device)
        {
            // A null device or missing offline shell data aborts with a log entry before any
            // dialog appears.
            if (device == null ||
                device.OfflineData == null ||
                device.OfflineData.ShellInformationData == null)
            {
                Log.Error(this, "Device Data are null.", null);
                return;
            }
            _device = device;
            _vm = new ConvertSettingsDialogViewModel(device);

            var convertCommand = new UICommand
            {
                Id = MessageResult.OK,
                Caption = Strings.ConvertSettingsCommand_ConvertDialogButtonConvertText,
                IsDefault = true
            };
            var cancelCommand = new UICommand { Id = MessageResult.Cancel, Caption = Strings.DialogButton_Cancel, IsCancel = true };
            // The closing button's Id is cast to MessageResult; only Convert starts the
            // conversion, and the await keeps Execute pending until the conversion ends.
            if ((MessageResult)_dialogService.ShowDialog(new[] { convertCommand, cancelCommand },
                Strings.ConvertSettingsCommand_ConvertDialogTitel, nameof(ConvertSettingsDialogView), _vm).Id == MessageResult.OK)
            {
                await this.ConvertSettings();
            }
        }
    }
}
