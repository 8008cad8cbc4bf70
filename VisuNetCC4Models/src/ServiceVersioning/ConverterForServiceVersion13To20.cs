/*
 * Registers the step from service version 1.3 to 2.0 as a conversion that changes nothing in the
 * data in either direction and overrides no change-log method.
 */
using System;

namespace VisuNetCC4.Models.ServiceVersioning
{
    public class ConverterForServiceVersion13To20 : ConverterForServiceVersionBase
    {
        public override Version ConvertsFromVersion
        {
            get { return new Version("1.3"); }
        }

        public override Version ConvertsToVersion
        {
            get { return new Version("2.0"); }
        }

        protected override void Downgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
        }

        protected override void Upgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
        }
    }
}
