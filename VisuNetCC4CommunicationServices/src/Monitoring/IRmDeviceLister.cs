/*
 * Returns the device list that the monitor polls and the locator prunes its services against.
 */
using System.Collections.Generic;
using VisuNetCC4.Models;

namespace VisuNetCC4.CommunicationServices.Monitoring
{
    public interface IRmDeviceLister
    {
        IList<XmlRMDevice> GetRmDevices();
    }
}
