/*
 * Holds what a live connection reports about a device: its current service version and the
 * DeviceOnlineData snapshot that supplies the shell version. Capabilities caches a
 * VersionCapabilityTester built from these two values. Either setter marks it stale, so the next
 * read rebuilds it from the new values.
 */
using System;
using System.Xml.Serialization;
using DevExpress.Mvvm;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models
{
	[Serializable]
	public class XmlRMDeviceOnlineData : BindableBase
	{
		private string _currentServiceVersion = string.Empty;
		private DeviceOnlineData _deviceOnlineData;
		[NonSerialized]
		private VersionCapabilityTester capabilityTester;
		[NonSerialized]
		private bool updateCapabilityTesterOnNextAccess = true;

		public string CurrentServiceVersion
		{
			get { return this._currentServiceVersion; }
			set
			{
				this.SetProperty(ref this._currentServiceVersion, value, () => this.CurrentServiceVersion);
				this.updateCapabilityTesterOnNextAccess = true;
			}
		}

		public VersionCapabilityTester Capabilities
		{
			get
			{
				// A null tester also triggers a build. This covers instances whose [NonSerialized]
				// fields were restored as defaults, leaving the flag false.
				if (this.updateCapabilityTesterOnNextAccess || this.capabilityTester == null)
				{
					this.capabilityTester = new VersionCapabilityTester(this.CurrentServiceVersion, this.CurrentShellVersion);
					this.updateCapabilityTesterOnNextAccess = false;
				}

				return this.capabilityTester;
			}
		}

		public string CurrentShellVersion
		{
			get
			{
				// Null until DeviceOnlineData is set; the tester then falls back to version 0.0.
				return this._deviceOnlineData?.ShellVersion;
			}
		}

		public DeviceOnlineData DeviceOnlineData
		{
			get { return this._deviceOnlineData; }
			set
			{
				this.SetProperty(ref this._deviceOnlineData, value, () => this.DeviceOnlineData);
				this.updateCapabilityTesterOnNextAccess = true;
			}
		}
	}
}
