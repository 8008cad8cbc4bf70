/*
 * Reads RefreshCycleTimeout from the VisuNetCCSettingsService singleton on each access, so changed
 * settings take effect at once.
 */
using VisuNetCC4.Infrastructure.Services;

namespace VisuNetCC4.CommunicationServices.Monitoring
{
    public class VisuNetCcSettingsServiceRmDeviceMonitoringServiceSettingProvider : IRmDeviceMonitoringServiceSettingProvider
    {
        public int RefreshCycleTimeout => VisuNetCCSettingsService.Instance.RefreshCycleTimeout;
    }
}
