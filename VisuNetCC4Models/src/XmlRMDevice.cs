using System;
using System.Xml.Serialization;
using DevExpress.Mvvm;
using VisuNetCC4.Infrastructure.Messages;
using VisuNetCC4.Models.Messages;

namespace VisuNetCC4.Models
{
	/// <summary>
	/// Holds information about a remote management device.
	/// </summary>
	[Serializable]
	public class XmlRMDevice : BindableBase
	{
		private string _name;
		private string _hostname;
		private int _port;
		private int _parentGroupId;
		private string _passwordHash;
		private ConnectionStatus _status;
		[XmlIgnore]
		private XmlRMDeviceOfflineData offlineData = new XmlRMDeviceOfflineData();
		private bool _refreshInProgress;
		private volatile bool _refreshHighPriority;
		private bool _isDirty;
		private bool _canUploadOnceWithoutLicense;

		/// <summary>
		/// Not stored in the project file, so a loaded device starts with empty online data.
		/// </summary>
		[XmlIgnore]
		public XmlRMDeviceOnlineData OnlineData
		{
			get;
			set;
		} = new XmlRMDeviceOnlineData();

		/// <summary>
		/// Save the new VisuNet RM Device with the default password (empty string).
		/// </summary>
		public XmlRMDevice()
		{
			// The default device password is the hash of an empty string. Unknown is set
			// explicitly because a default ConnectionStatus would be Connecting.
			this._passwordHash = Shared.Services.PasswordHashingService.HashPassword(string.Empty);
			this._status = ConnectionStatus.Unknown;
		}

		public XmlRMDevice(string hostName, int port) : this()
		{
			// hostName must not be null. Host name and name are stored upper-cased, so "plc-01"
			// becomes "PLC-01".
			this._hostname = hostName.ToUpperInvariant();
			this._name = this._hostname;
			this._port = port;
		}

		/// <summary>
		/// Gets or sets the name of the RM device.
		/// </summary>
		public string Name
		{
			get
			{
				return this._name;
			}

			set
			{
				if (this._name != value)
				{
					// The stored value is always upper-case. Null is not accepted, because
					// ToUpperInvariant throws.
					this.SetProperty(ref this._name, value.ToUpperInvariant(), () => this.Name);
					this.IsDirty = true;
				}
			}
		}

		public string HostName
		{
			get
			{
				return this._hostname;
			}

			set
			{
				if (this._hostname != value)
				{
					this.SetProperty(ref this._hostname, value.ToUpperInvariant(), () => this.HostName);
					this.IsDirty = true;
				}
			}
		}

		public int Port
		{
			get
			{
				return this._port;
			}
			set
			{
				if (this._port != value)
				{
					this.SetProperty(ref this._port, value, () => this.Port);
					this.IsDirty = true;
				}
			}
		}

		public int ParentGroupId
		{
			get
			{
				return this._parentGroupId;
			}

			set
			{
				if (this._parentGroupId != value)
				{
					this.SetProperty(ref this._parentGroupId, value, () => this.ParentGroupId);
					this.IsDirty = true;
				}
			}
		}

		public string PasswordHash
		{
			get
			{
				return this._passwordHash;
			}

			set
			{
				if (this._passwordHash != value)
				{
					this.SetProperty(ref this._passwordHash, value, () => this.PasswordHash);
					// Marks the project dirty through the messenger without setting IsDirty.
					Messenger.Default.Send(new ProjectDirtyMessage());
				}
			}
		}

		public XmlRMDeviceOfflineData OfflineData
		{
			get { return this.offlineData; }
			set
			{
				// Null is allowed on either side. The project is marked dirty only when the last
				// synchronization time differs, not for other changes in the new data.
				var lastSyncTime = this.offlineData?.LastSynchronizationTime;
				this.SetProperty(ref this.offlineData, value, () => this.OfflineData);
				if (lastSyncTime != this.offlineData?.LastSynchronizationTime)
				{
					Messenger.Default.Send(new ProjectDirtyMessage());
				}
			}
		}

		/// <summary>
		/// Gets or sets the status of the device.
		/// </summary>
		[XmlIgnore]
		public ConnectionStatus Status
		{
			get { return this._status; }
			set
			{
				// Status is not stored, so every created or loaded device starts as Unknown. The
				// message goes out only on an actual change.
				if (this._status != value)
				{
					this.SetProperty(ref this._status, value, () => this.Status);

					// send message to ViewModelDevice to re-evaluate its commands
					Messenger.Default.Send(new StatusChangedMessage() { Status = value, RmDevice = this });
				}
			}
		}

		/// <summary>
		/// Gets or sets a flag to determine if a refresh routine is currently running.
		/// This only includes the offline fetching of information. Connections made
		/// for the purpose of getting online results do not set this flag.
		/// </summary>
		[XmlIgnore]
		public bool RefreshInProgress
		{
			get { return this._refreshInProgress; }
			set
			{
				this.SetProperty(ref this._refreshInProgress, value, () => this.RefreshInProgress);
			}
		}

		/// <summary>
		/// Gets or sets a flag to determine if the device should be put in the front
		/// of the queue.
		/// </summary>
		[XmlIgnore]
		public bool RefreshHighPriority
		{
			get { return this._refreshHighPriority; }
			set
			{
				// Written directly instead of through SetProperty, because passing a volatile
				// field by ref drops its volatile access.
				if (this._refreshHighPriority != value)
				{
					this._refreshHighPriority = value;
					this.RaisePropertyChanged(() => this.RefreshHighPriority);
				}
			}
		}

		/// <summary>
		/// Gets or sets a flag to determine if the project has unsaved changes.
		/// Currently, this is only used to indicate new devices.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				return this._isDirty;
			}
			set
			{
				if (this._isDirty != value)
				{
					this.SetProperty(ref this._isDirty, value, () => this.IsDirty);
					// Only the change to true sends ProjectDirtyMessage; clearing the flag stays
					// silent.
					if (value)
					{
						Messenger.Default.Send(new ProjectDirtyMessage());
					}
				}
			}
		}

		public bool CanUploadOnceWithoutLicense
		{
			get { return this._canUploadOnceWithoutLicense; }
			set { this.SetProperty(ref this._canUploadOnceWithoutLicense, value, () => this.CanUploadOnceWithoutLicense); }
		}

		/// <summary>
		/// Determines if the data of the last offline refresh (i.e., the currently saved offline data) was from the same device or 
		/// from another device (a device of another project that happens to have the same hostname or IP, for example).
		/// </summary>
		/// <returns>True if the device service behaves as it was when the information in that project file was written or updated to the device.
		///		<see cref="false"/> if the device information might not be in sync with the one in the project file.
		///		Examples of when this method returns false is if you have updated a project's device to a newer version of VELVORO than it currently has.
		///		Or, simple false results; if someone installed a blank project to a VNRM device you have information about while another device (that may or may not be in another project) has the same hostname/IP.</returns>
		public bool IsDeviceSameVersionAsWhenRmInfoWasDownloaded()
		{
			// Uses ordinal string equality, so "2.4" and "2.4.0" count as different versions.
			return this.OfflineData.LastServiceVersion == this.OnlineData.CurrentServiceVersion;
		}
	}
}
