/*
 * Exposes one parameterless Start, left abstract by RmDeviceAsyncMonitoringService for subclasses
 * to implement.
 */
namespace VisuNetCC4.CommunicationServices.Monitoring
{
    public interface IRmDeviceMonitoringService
    {
        void Start();
    }
}
