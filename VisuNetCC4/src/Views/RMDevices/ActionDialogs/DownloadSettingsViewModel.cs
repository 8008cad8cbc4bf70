using System;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Wizards.General.Tasks;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    /// Replaces the project's settings of the device with those the device has now, brought to the
    /// project's service version. The settings come over the regular service, so no maintenance
    /// channel is opened.
    /// </summary>
    public class DownloadSettingsViewModel : MaintenanceDialogViewModelBase
    {
        public static DownloadSettingsViewModel Create(XmlRMDevice rmDevice, RmDeviceService rmDeviceService, IDialogService dialogService)
        {
            return ViewModelSource.Create(() => new DownloadSettingsViewModel(rmDevice, rmDeviceService, dialogService));
        }

        protected DownloadSettingsViewModel(XmlRMDevice rmDevice, RmDeviceService rmDeviceService, IDialogService dialogService)
            : base(rmDevice, rmDeviceService, dialogService)
        {
            MaintenanceServiceSteps.Add(new MaintenanceServiceFunctionStep(Strings.MaintenanceStep_DownloadSettings, DownloadAsync));
        }

        protected override Task RunAsync()
        {
            return RunStepsAsync(null);
        }

        /// <summary>
        /// An unreachable device answers with no shell information; the project's settings are
        /// then left as they are.
        /// </summary>
        private async Task DownloadAsync(ILanroLin4MaintenanceServiceClient channel, XmlRMDevice rmDevice)
        {
            if (!await DownloadStep.ReplaceSettingsAsync(RmDeviceService, rmDevice))
            {
                throw new InvalidOperationException(Strings.MaintenanceStep_DownloadSettingsNoData);
            }
        }
    }
}
