using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DevExpress.Mvvm;

namespace VisuNetCC4.Models
{
	/// <summary>
	/// Holds information about a remote management device group.
	/// </summary>
	[Serializable]
	public class XmlGroup : BindableBase, IXmlSerializable
	{
		private string _name;
		private string _description;
		private int _parentGroupId;

		/// <summary>
		/// Builds a new instance on every access, so changing one result never affects another
		/// caller.
		/// </summary>
		public static XmlGroup EmptyGroup { get { return new XmlGroup { Id = 0, Name = string.Empty }; } }

		public XmlGroup()
		{
		}

		public XmlGroup(int id)
		{
			this.Id = id;
		}

		public int Id { get; private set; }

		/// <summary>
		/// Gets or sets the name of the remote management device group.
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
					this.SetProperty(ref this._name, value, () => this.Name);
				}
			}
		}

		/// <summary>
		/// Gets or sets the description of the remote management device group.
		/// </summary>
		public string Description
		{
			get
			{
				return this._description;
			}

			set
			{
				if (this._description != value)
				{
					this.SetProperty(ref this._description, value, () => this.Description);
				}
			}
		}

		/// <summary>
		/// Gets or sets the parent RM device group. 
		/// </summary>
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
				}
			}
		}

		/// <summary>
		/// This method is reserved and should not be used. When implementing
		/// the IXmlSerializable interface, you should return null (Nothing in Visual Basic) 
		/// from this method, and instead, if specifying a custom schema is required, apply the 
		/// <see cref="T:System.Xml.Serialization.XmlSchemaProviderAttribute"/> to the class.
		/// </summary>
		public XmlSchema GetSchema()
		{
			// Not used.
			return null;
		}

		/// <summary>
		/// Generates an object from its XML representation.
		/// </summary>
		/// <param name="reader">The <see cref="T:System.Xml.XmlReader"/> stream from which the object is deserialized.</param>
		public void ReadXml(XmlReader reader)
		{
			// Opening tag of CcGroup object.
			if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName.Equals(this.GetType().Name))
			{
				// Retrieve the Id, Name and Description from the XML.
				this.Id = int.Parse(reader["Id"], CultureInfo.InvariantCulture);
				// Id is required, and int.Parse throws on a missing or non-numeric value. Name and
				// Description are optional and stay null when absent.
				this.Name = reader["Name"];
				this.Description = reader["Description"];
				// When ParentGroupId is absent it keeps its current value, which is 0 for a new
				// instance.
				var parentGroupIdString = reader["ParentGroupId"];
				if (parentGroupIdString != null)
				{
					this.ParentGroupId = int.Parse(parentGroupIdString, CultureInfo.InvariantCulture);
				}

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
			// The invariant culture on both write and read keeps numbers readable on any system
			// locale.
			writer.WriteAttributeString("Id", this.Id.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Name", this.Name);
			writer.WriteAttributeString("Description", this.Description);
			// ParentGroupId is always written, even though reading accepts a file without it.
			writer.WriteAttributeString("ParentGroupId", this.ParentGroupId.ToString(CultureInfo.InvariantCulture));
		}
	}
}
