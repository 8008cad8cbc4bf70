/*
 * Supplies RefreshCycleTimeout, which the monitor reads as seconds to pause after each refresh.
 */
namespace VisuNetCC4.CommunicationServices.Monitoring
{
    public interface IRmDeviceMonitoringServiceSettingProvider
    {
        int RefreshCycleTimeout { get; }
    }
}
