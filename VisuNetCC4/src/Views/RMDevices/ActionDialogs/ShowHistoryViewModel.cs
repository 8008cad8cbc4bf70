using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using VisuNetCC4.CommunicationServices;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;

namespace VisuNetCC4.Views.RMDevices.ActionDialogs
{
    /// <summary>
    /// Shows the image history the device reports, read when the view loads.
    /// </summary>
    [POCOViewModel]
    public class ShowHistoryViewModel : ViewModelBase
    {
        private readonly RmDeviceService _rmDeviceService;

        public ShowHistoryViewModel(XmlRMDevice rmDevice, RmDeviceService rmDeviceService)
        {
            _rmDeviceService = rmDeviceService;
            HostName = rmDevice.HostName;
        }

        public string HostName { get; }

        public virtual string History { get; protected set; }

        /// <summary>
        /// An unreachable device reports an empty history.
        /// </summary>
        public async Task OnViewLoaded()
        {
            var history = await _rmDeviceService.GetHistoryAsync();
            History = string.IsNullOrEmpty(history) ? Strings.ShowHistory_NoHistory : history;
        }
    }
}
