using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DevExpress.Mvvm;
using VisuNetCC4.Shared.Services;

namespace VisuNetCC4.Models
{
	/// <summary>
	/// Holds information about a system user.
	/// </summary>
	public class XmlUser : BindableBase, IXmlSerializable
	{
		private string hashedPassword;
		private int userGroupId;
		private string singleSignOnName;
		private bool hasPassword;
		private UserType userType;
		private string userName;

		/// <summary>
		/// From file import.
		/// </summary>
		public XmlUser(int id)
		{
			this.Id = id;
		}
		/// <summary>
		/// Used to create a copy of this user.
		/// </summary>
		public XmlUser(XmlUser source)
		{
			// Copies the fields directly, so no change notifications are raised while the copy is
			// built.
			this.Id = source.Id;
			this.userName = source.userName;
			this.singleSignOnName = source.singleSignOnName;
			this.hashedPassword = source.hashedPassword;
			this.hasPassword = source.hasPassword;
			this.userGroupId = source.userGroupId;
			this.userType = source.userType;
		}

		private XmlUser()
		{
		}

		/// <summary>
		/// Id changes only through the constructors and ReadXml. Id 0 alone makes a user the admin,
		/// whatever UserType says.
		/// </summary>
		public int Id { get; private set; }

		/// <summary>
		/// Admin = 0
		/// </summary>
		public bool IsAdminUser { get { return this.Id == 0; } }

		/// <summary>
		/// Gets or sets the user, or, in the case od admin user, it's username.
		/// </summary>
		public string UserName
		{
			get { return this.userName; }
			set
			{
				if (this.userName != value)
				{
					this.SetProperty(ref this.userName, value, () => this.UserName);
				}
			}
		}

		public int UserGroupId
		{
			get { return this.userGroupId; }
			set
			{
				if (this.userGroupId != value)
				{
					this.SetProperty(ref this.userGroupId, value, () => this.UserGroupId);
				}
			}
		}

		public string SingleSignOnName
		{
			get { return this.singleSignOnName; }
			set
			{
				if (this.singleSignOnName != value)
				{
					this.SetProperty(ref this.singleSignOnName, value, () => this.SingleSignOnName);
				}
			}
		}

		public bool IsUsingSingleSignOn { get { return !string.IsNullOrWhiteSpace(this.SingleSignOnName); } }

		public bool HasPassword
		{
			get { return this.hasPassword; }
			set
			{
				if (this.hasPassword != value)
				{
					this.SetProperty(ref this.hasPassword, value, () => this.HasPassword);
				}
			}
		}

		public UserType UserType
		{
			get { return this.userType; }
			set
			{
				if (this.userType != value)
				{
					this.SetProperty(ref this.userType, value, () => this.UserType);
				}
			}
		}

		/// <summary>
		/// Sets the password very naively (hash only).
		/// </summary>
		public void SetPassword(string password)
		{
			// HasPassword becomes true for any input, including an empty string.
			this.hashedPassword = PasswordHashingService.HashPassword(password);
			this.HasPassword = true;
		}

		/// <summary>
		/// Clears the password by setting it to the hash of string.Empty.
		/// </summary>
		public void ClearPassword()
		{
			// After clearing, hashedPassword holds the empty-string hash rather than null.
			this.hashedPassword = PasswordHashingService.HashPassword(string.Empty);
			this.HasPassword = false;
		}

		/// <summary>
		/// Returns true if the password hash and current password match.
		/// </summary>
		public bool IsValidPassword(string password)
		{
			// Compares the hashes as exact strings.
			return PasswordHashingService.HashPassword(password) == this.hashedPassword;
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
			// Only an element named after the runtime type is read.
			if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName.Equals(this.GetType().Name))
			{
				// Id, HasPassword and UserGroupId are required, and int.Parse or bool.Parse throws
				// when one is missing. UserName, SingleSignOnName and HashedPassword stay null
				// when absent.
				this.Id = int.Parse(reader["Id"], System.Globalization.CultureInfo.InvariantCulture);
				// UserType is optional and defaults to 0 (User). It is assigned to the field, so
				// no change notification fires.
				this.userType = (UserType)int.Parse(reader["UserType"] ?? "0");
				this.UserName = reader["UserName"];
				this.SingleSignOnName = reader["SingleSignOnName"];
				this.hashedPassword = reader["HashedPassword"];
				this.HasPassword = bool.Parse(reader["HasPassword"]);
				this.UserGroupId = int.Parse(reader["UserGroupId"], System.Globalization.CultureInfo.InvariantCulture);

				// Read the next tag.
				reader.Read();
			}
		}

		/// <summary>
		/// Converts an object into its XML representation.
		/// </summary>
		/// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the object is serialized.</param>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("Id", this.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
			// UserType is written as its number, matching the integer parse in ReadXml.
			writer.WriteAttributeString("UserType", ((int)this.UserType).ToString());
			writer.WriteAttributeString("UserName", this.UserName);
			writer.WriteAttributeString("SingleSignOnName", this.SingleSignOnName);
			writer.WriteAttributeString("HashedPassword", this.hashedPassword);
			writer.WriteAttributeString("HasPassword", this.HasPassword.ToString());
			writer.WriteAttributeString("UserGroupId", this.UserGroupId.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public override string ToString()
		{
			return this.UserName;
		}
	}
}
