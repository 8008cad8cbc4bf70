using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Models.ServiceVersioning;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Tasks;

namespace VisuNetCC4.Wizards.Convert.Models
{
    /// <summary>
    /// Converts the project's settings of the device to the service version it runs now. The
    /// wizard is started for one device: its licence keys and the change log are those of the
    /// first device.
    /// </summary>
    public class ActionConvertModel : ActionModelBase
    {
        public ActionConvertModel(List<XmlRMDevice> devices, string actionType) : base(devices, actionType)
        {
            var device = this.Devices.First();
            var lastServiceVersion = device.OfflineData.LastServiceVersion;
            var currentServiceVersion = device.OnlineData.CurrentServiceVersion;
            this.ShellVersion = device.OnlineData.CurrentShellVersion;
            this.ChangeLog = IoC.Instance.Get<ServiceVersionConverter>().GetChangeLog(lastServiceVersion, currentServiceVersion);

            // Licence keys do not carry over between the major versions 1 and 2 (either way), so
            // the list then starts empty instead of with the stored keys.
            var lastMajor = new Version(lastServiceVersion).Major;
            var currentMajor = new Version(currentServiceVersion).Major;
            var shell4ToShell5 = (lastMajor == 1 && currentMajor == 2) || (lastMajor == 2 && currentMajor == 1);
            this.Licenses = shell4ToShell5
                ? new ObservableCollection<string>()
                : new ObservableCollection<string>(device.OfflineData.ShellInformationData.LicenseKeys ?? new string[0]);
        }

        public string ShellVersion { get; }

        public List<string> ChangeLog { get; }

        public ObservableCollection<string> Licenses { get; }

        public override string Details => "Licences: " + this.Licenses.Count + ", changes: " + this.ChangeLog.Count;

        internal override IEnumerable<ActionStep> CreateSteps(XmlRMDevice rmDevice)
        {
            yield return new ConvertStep(this.Licenses);
        }
    }
}
