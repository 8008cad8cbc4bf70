/*
 * Immutable message describing a factory-reset event: the device, an action type string and the
 * status report, all set once in the constructor.
 */
using LanroLin.FactoryReset.Shared.Models;
using VisuNetCC4.Models;

namespace VisuNetCC4.Messages
{
    public class FactoryResetNotificationMessage
    {
        public FactoryResetNotificationMessage(XmlRMDevice rmDevice, string actionType, StatusReport statusReport)
        {
            RMDevice = rmDevice;
            ActionType = actionType;
            StatusReport = statusReport;
        }

        public string ActionType { get; }

        public XmlRMDevice RMDevice { get; }

        public StatusReport StatusReport { get; }
    }
}
