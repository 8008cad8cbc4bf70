/*
 * Carries one XmlRMDevice; on receipt the monitor refreshes that device at once, outside its
 * queues.
 */
using VisuNetCC4.Models;

namespace VisuNetCC4.CommunicationServices.Monitoring
{
    public class RequestImmediateRefreshMessage
    {
        public XmlRMDevice RmDevice { get; }

        public RequestImmediateRefreshMessage(XmlRMDevice rmDevice)
        {
            RmDevice = rmDevice;
        }
    }
}
