using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using VisuNetCC4.Infrastructure;

namespace VisuNetCC4.Models
{
	/// <summary>
	/// Holds all information contained in a project file.
	/// </summary>
	public class XmlProject : IXmlSerializable
	{
		private int _id;

		public int Id
		{
			get { return this._id; }
			set { this._id = value; }
		}

		/// <summary>
		/// Gets or sets the GUID in a project file.
		/// It defines which "system" the current device belongs to.
		/// </summary>
		public Guid Guid { get; set; }

		/// <summary>
		/// Read from the &lt;Project&gt; XML tag attribute "Version".
		/// </summary>
		/// <remarks>
		/// The Microsoft XmlSerializer gets confused when a Property named Version has an out of date copy in a blank project.
		/// </remarks>
		public Version ProjectVersion { get; set; }

		/// <summary>
		/// Returns the incremented value, so the first id after loading GlobalId 5 is 6, and
		/// GlobalId stores the last id handed out. Interlocked keeps concurrent callers from
		/// receiving the same id.
		/// </summary>
		public int GetId()
		{
			return Interlocked.Increment(ref this._id);
		}

		/// <summary>
		/// Gets the admin user (Id==0) if this is the only user and it has no credentials.
		/// </summary>
		/// <returns>Null by default, or, if the project file contains only the admin user with no password, returns that user.</returns>
		public XmlUser AuthenticateWithoutCredentials()
		{
			// Expects the admin (Id 0) to be present. Single throws when Users is empty or its
			// only user has another Id.
			if (this.Users.Count > 1)
			{
				return null;
			}

			var adminUser = this.Users.Single(u => u.IsAdminUser);
			if (!adminUser.IsUsingSingleSignOn && !adminUser.HasPassword)
			{
				return adminUser;
			}

			return null;
		}

		/// <summary>
		/// Returns the user only if something matches both the username and the password.
		/// </summary>
		public XmlUser AuthenticateWithUsernameAndPassword(string username, string password)
		{
			// User names must be unique and are matched case-sensitively; SingleOrDefault throws
			// on duplicates.
			var user = this.Users.SingleOrDefault(u => u.UserName == username);
			if (user == null)
			{
				return null;
			}

			// A user with neither a password nor single sign-on is accepted with any password. A
			// single-sign-on user without a password is rejected here.
			if (!user.HasPassword && !user.IsUsingSingleSignOn)
			{
				return user;
			}

			if (user.HasPassword && user.IsValidPassword(password))
			{
				return user;
			}

			return null;
		}

		/// <summary>
		/// Returns the user (or an admin user) its SingleSignOnName matches the specified user name.
		/// </summary>
		public XmlUser AuthenticateWithSingleSignOn(string singleSignOnUserName)
		{
			// Matching ignores case and returns the first match in list order. A null
			// singleSignOnUserName throws.
			return this.Users
				.Where(u => !string.IsNullOrWhiteSpace(u.SingleSignOnName))
				.FirstOrDefault(u => u.SingleSignOnName.ToLowerInvariant() == singleSignOnUserName.ToLowerInvariant());
		}

		/// <summary>
		/// Gets the device groups.
		/// </summary>
		public BindingListEx<XmlGroup> Groups { get; } = new BindingListEx<XmlGroup>();

		/// <summary>
		/// Gets the dynamic groups.
		/// </summary>
		public BindingListEx<XmlDynamicGroup> DynamicGroups { get; } = new BindingListEx<XmlDynamicGroup>();

		/// <summary>
		/// Gets the RM devices.
		/// </summary>
		public BindingListEx<XmlRMDevice> Devices { get; } = new BindingListEx<XmlRMDevice>();

		/// <summary>
		/// Gets the user(s).
		/// </summary>
		public BindingListEx<XmlUser> Users { get; } = new BindingListEx<XmlUser>();

		/// <summary>
		/// Gets the user groups. 
		/// </summary>
		public BindingListEx<XmlUserGroup> UserGroups { get; } = new BindingListEx<XmlUserGroup>();

		/// <summary>
		/// One serializer per element type, reused for every item on load and save.
		/// </summary>
		private readonly XmlSerializer groupSerializer = new XmlSerializer(typeof(XmlGroup));
		private readonly XmlSerializer dynamicGroupSerializer = new XmlSerializer(typeof(XmlDynamicGroup));
		private readonly XmlSerializer deviceSerializer = new XmlSerializer(typeof(XmlRMDevice));
		private readonly XmlSerializer userSerializer = new XmlSerializer(typeof(XmlUser));
		private readonly XmlSerializer userGroupSerializer = new XmlSerializer(typeof(XmlUserGroup));

		public XmlProject()
		{
			// A new project gets a fresh GUID and the running tool's version; ReadXml overwrites
			// both.
			this.Guid = Guid.NewGuid();
			this.ProjectVersion = this.GetFileVersionOfAssembly();
		}

		/// <summary>
		/// This method is reserved and should not be used. When implementing
		/// the IXmlSerializable interface, you should return null (Nothing in Visual Basic) 
		/// from this method, and instead, if specifying a custom schema is required, apply the 
		/// <see cref="T:System.Xml.Serialization.XmlSchemaProviderAttribute"/> to the class.
		/// </summary>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Generates an object from its XML representation.
		/// </summary>
		/// <param name="reader">The <see cref="T:System.Xml.XmlReader"/> stream from which the object is deserialized.</param> 
		public void ReadXml(XmlReader reader)
		{
			// Opening tag of CcProject object.
			if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == this.GetType().Name)
			{
				// GlobalId and Version are required, and int.Parse or Version.Parse throws when
				// either is missing. GUID is optional and gets a fresh value when absent.
				this._id = int.Parse(reader["GlobalId"], CultureInfo.InvariantCulture);

				if (reader.GetAttribute("GUID") == null)
				{
					this.Guid = Guid.NewGuid();
				}
				else
				{
					this.Guid = Guid.Parse(reader["GUID"]);
				}

				this.ProjectVersion = Version.Parse(reader["Version"]);

				// ReadFrom consumes the whole project element and leaves the reader after it, as
				// IXmlSerializable requires. The sections are then read from the in-memory tree.
				var xElem = (XElement)XNode.ReadFrom(reader);
				// Groups must exist, because Element("Groups") is otherwise null and the loop
				// throws. The other sections may be missing.
				this.LoadGroups(xElem);
				this.LoadDynamicGroups(xElem);
				this.LoadDevices(xElem);
				this.LoadUsers(xElem);
				this.LoadUserGroups(xElem);
			}
		}

		/// <summary>
		/// Converts an object into its XML representation.
		/// </summary>
		/// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the object is serialized.</param>
		public void WriteXml(XmlWriter writer)
		{
			// Stamps the file with the version of the tool that writes it, replacing the version
			// read on load.
			this.ProjectVersion = this.GetFileVersionOfAssembly();

			// Attribute order does not matter, since ReadXml looks attributes up by name.
			writer.WriteAttributeString("Version", this.ProjectVersion.ToString());
			writer.WriteAttributeString("GlobalId", this._id.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("GUID", this.Guid.ToString());
			this.WriteGroups(writer);
			this.WriteDynamicGroups(writer);
			this.WriteDevices(writer);
			this.WriteUsers(writer);
			this.WriteUserGroups(writer);
		}

		private void LoadGroups(XElement xElem)
		{
			foreach (var groupElem in xElem.Element("Groups").Elements())
			{
				var group = (XmlGroup)this.groupSerializer.Deserialize(groupElem.CreateReader());
				this.Groups.Add(group);
			}
		}

		private void LoadDynamicGroups(XElement xElem)
		{
			foreach (var dynamicGroupElem in xElem.Element("DynamicGroups")?.Elements() ?? Enumerable.Empty<XElement>())
			{
				var dynamicGroup = (XmlDynamicGroup)this.dynamicGroupSerializer.Deserialize(dynamicGroupElem.CreateReader());
				this.DynamicGroups.Add(dynamicGroup);
			}
		}

		private void LoadDevices(XElement xElem)
		{
			foreach (var deviceElem in xElem.Elements("Devices").Elements())
			{
				// Only XmlRMDevice elements are read, and any other child of Devices is skipped.
				if (deviceElem.Name == "XmlRMDevice")
				{
					var device = (XmlRMDevice)this.deviceSerializer.Deserialize(deviceElem.CreateReader());

					// Setters that run during deserialization set IsDirty, and IsDirty is also
					// stored in the file, so it is cleared below after Add.
					this.Devices.Add(device);

					// Prevents false positives when reading a project read from file.
					device.IsDirty = false;
				}
			}
		}

		private void LoadUsers(XElement xElem)
		{
			foreach (var userElem in xElem.Element("Users")?.Elements() ?? Enumerable.Empty<XElement>())
			{
				var user = (XmlUser)this.userSerializer.Deserialize(userElem.CreateReader());
				this.Users.Add(user);
			}
		}

		private void LoadUserGroups(XElement xElem)
		{
			foreach (var userGroupElem in xElem.Element("UserGroups")?.Elements() ?? Enumerable.Empty<XElement>())
			{
				var userGroup = (XmlUserGroup)this.userGroupSerializer.Deserialize(userGroupElem.CreateReader());
				this.UserGroups.Add(userGroup);
			}
		}

		private void WriteGroups(XmlWriter writer)
		{
			writer.WriteStartElement("Groups");
			foreach (var group in this.Groups)
			{
				this.groupSerializer.Serialize(writer, group);
			}
			writer.WriteEndElement();
		}

		private void WriteDynamicGroups(XmlWriter writer)
		{
			writer.WriteStartElement("DynamicGroups");
			foreach (var dynamicGroup in this.DynamicGroups)
			{
				this.dynamicGroupSerializer.Serialize(writer, dynamicGroup);
			}

			writer.WriteEndElement();
		}

		private void WriteDevices(XmlWriter writer)
		{
			writer.WriteStartElement("Devices");
			foreach (var device in this.Devices)
			{
				this.deviceSerializer.Serialize(writer, device);
			}
			writer.WriteEndElement();
		}

		private void WriteUsers(XmlWriter writer)
		{
			writer.WriteStartElement("Users");
			foreach (var user in this.Users)
			{
				this.userSerializer.Serialize(writer, user);
			}
			writer.WriteEndElement();
		}

		private void WriteUserGroups(XmlWriter writer)
		{
			writer.WriteStartElement("UserGroups");
			foreach (var userGroup in this.UserGroups)
			{
				this.userGroupSerializer.Serialize(writer, userGroup);
			}
			writer.WriteEndElement();
		}

		private Version GetFileVersionOfAssembly()
		{
			try
			{
				var assembly = Assembly.GetExecutingAssembly();
				// FileVersion is preferred. When it is missing or not a plain version, the
				// assembly version is used.
				if (Version.TryParse(FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion, out var version))
				{
					return version;
				}

				return assembly.GetName().Version;
			}
			catch (Exception ex)
			{
				// Any exception here falls through to the fixed 4.0.0 below.
				Log.Error(this, "Could not parse File Version from Assembly.", ex);
			}

			// defaulting to 4.0.0.
			return new Version(4, 0, 0);
		}
	}
}
