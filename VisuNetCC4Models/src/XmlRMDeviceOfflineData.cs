/*
 * Holds what was last fetched from a device and saved with the project: service version, shell
 * information, sync time and the updated service version. Capabilities exposes a
 * VersionCapabilityTester built from LastServiceVersion and the shell version inside
 * ShellInformationData. It is built lazily and cached, and marked stale whenever either source is
 * replaced.
 */
using System;
using System.Xml.Serialization;
using DevExpress.Mvvm;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models
{
	[Serializable]
	public class XmlRMDeviceOfflineData : BindableBase
	{
		private string _lastServiceVersion = string.Empty;
		private DateTime? _lastSynchronizationTime;
		private LanroLinInformation _shellInformationData = new LanroLinInformation();
		private string _updatedServiceVersion = string.Empty;
		/// <summary>
		/// [NonSerialized] fields come back with default values after runtime deserialization, so
		/// the flag is false and the tester null. The null check in Capabilities still forces a
		/// rebuild in that case.
		/// </summary>
		[NonSerialized]
		private VersionCapabilityTester capabilityTester;
		[NonSerialized]
		private bool updateCapabilityTesterOnNextAccess = true;

		public string LastServiceVersion
		{
			get { return this._lastServiceVersion; }
			set
			{
				this.SetProperty(ref this._lastServiceVersion, value, () => this.LastServiceVersion);
				this.updateCapabilityTesterOnNextAccess = true;
			}
		}

		public string LastShellVersion
		{
			get
			{
				return this._shellInformationData?.ShellVersion;
			}
		}

		public string UpdatedServiceVersion
		{
			get { return this._updatedServiceVersion; }
			set { this.SetProperty(ref this._updatedServiceVersion, value, () => this.UpdatedServiceVersion); }
		}

		public DateTime? LastSynchronizationTime
		{
			get { return this._lastSynchronizationTime; }
			set { this.SetProperty(ref this._lastSynchronizationTime, value, () => this.LastSynchronizationTime); }
		}

		public LanroLinInformation ShellInformationData
		{
			get { return this._shellInformationData; }
			set
			{
				this.SetProperty(ref this._shellInformationData, value, () => this.ShellInformationData);
				// LastShellVersion is derived from this object, so bindings to it are notified
				// here as well.
				this.RaisePropertyChanged(() => this.LastShellVersion);
				this.updateCapabilityTesterOnNextAccess = true;
			}
		}

		public VersionCapabilityTester Capabilities
		{
			get
			{
				// Only LastServiceVersion and ShellInformationData mark the cache stale. Changing
				// the sync time or UpdatedServiceVersion keeps the cached tester.
				if (this.updateCapabilityTesterOnNextAccess || this.capabilityTester == null)
				{
					this.capabilityTester = new VersionCapabilityTester(this.LastServiceVersion, this.LastShellVersion);
					this.updateCapabilityTesterOnNextAccess = false;
				}

				return this.capabilityTester;
			}
		}
	}
}
