using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Models.ProfileVersioning;
using VisuNetCC4.Models.ServiceVersioning;
using VisuNetCC4.Properties;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Wizards.General.Tasks
{
    /// <summary>
    /// Wizard step that rebuilds the project's settings of the device for the service version the
    /// device runs now, merged into the device's current settings, with the given licence keys.
    /// The project's settings are replaced only when every part succeeded. The settings come over
    /// the regular service; the channel is not used.
    /// </summary>
    internal class ConvertStep : ActionStep
    {
        private readonly List<string> licenses;

        public ConvertStep(IEnumerable<string> licenses)
        {
            this.licenses = licenses.ToList();
        }

        public override string Title => "Convert";

        public override Action<string> MessageCallback { get; set; }

        protected override async Task<bool> OnExecute(ILanroLin4MaintenanceServiceClient channel, InstanceContext context, XmlRMDevice rmDevice)
        {
            try
            {
                MessageCallback("Convert Settings");
                var deviceSettings = await IoC.Instance.Get<RmDeviceServiceLocator>().GetInstance(rmDevice).GetXMLRMDeviceOfflineDataAsync();
                if (deviceSettings.ShellInformationData == null)
                {
                    Log.Warn(this, "Convert Failed, no settings from " + rmDevice.HostName);
                    MessageCallback(Strings.MaintenanceStep_DownloadSettingsNoData);
                    return false;
                }

                var serviceVersionConverter = IoC.Instance.Get<ServiceVersionConverter>();
                var currentServiceVersion = rmDevice.OnlineData.CurrentServiceVersion;
                // Equal versions take the update path; only an older running version takes the
                // downgrade.
                var convertedData = new Version(currentServiceVersion) >= new Version(rmDevice.OfflineData.LastServiceVersion)
                    ? serviceVersionConverter.UpdateLanroLinInformationForConverting(rmDevice.OfflineData, deviceSettings, currentServiceVersion)
                    : serviceVersionConverter.DowngradeLanroLinInformationForConverting(rmDevice.OfflineData, deviceSettings, currentServiceVersion);

                // Profiles are converted against the service version the converted data now
                // carries.
                var profiles = IoC.Instance.Get<ProfileConverterService>().ConvertMultipleProfiles(
                    convertedData.ShellInformationData.ProfilesInfo,
                    convertedData.ShellInformationData.AvailableProfileTypes2,
                    new Version(convertedData.LastServiceVersion));

                var finalData = serviceVersionConverter.UpdateLanroLinInformationForProject(convertedData);
                finalData.ShellInformationData.ProfilesInfo = profiles;
                finalData.ShellInformationData.LicenseKeys = licenses.ToArray();
                rmDevice.OfflineData = finalData;
                rmDevice.CanUploadOnceWithoutLicense = false;
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(this, "Could not convert Data. Device: " + rmDevice.Name, ex);
                MessageCallback("Convert Failed. Exception: " + ex.Message);
                return false;
            }
        }
    }
}
