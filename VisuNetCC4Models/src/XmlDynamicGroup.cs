using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DevExpress.Mvvm;

namespace VisuNetCC4.Models
{
	/// <summary>
	/// Holds information about a dynamic group.
	/// </summary>
	public class XmlDynamicGroup : BindableBase, IXmlSerializable
	{
		private string name;
		private bool showOnline;
		private bool showOffline;
		private bool showOther;

		/// <summary>
		/// Gets or sets the name of the dynamic group.
		/// </summary>
		public string Name
		{
			get { return this.name; }
			set
			{
				if (this.name != value)
				{
					SetProperty(ref this.name, value, () => this.Name);
				}
			}
		}

		public bool ShowOnline
		{
			get { return this.showOnline; }
			set
			{
				if (this.showOnline != value)
				{
					SetProperty(ref this.showOnline, value, () => this.ShowOnline);
				}
			}
		}

		public bool ShowOffline
		{
			get { return this.showOffline; }
			set
			{
				if (this.showOffline != value)
				{
					SetProperty(ref this.showOffline, value, () => this.ShowOffline);
				}
			}
		}

		public bool ShowOther
		{
			get { return this.showOther; }
			set
			{
				if (this.showOther != value)
				{
					SetProperty(ref this.showOther, value, () => this.ShowOther);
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
			if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == GetType().Name)
			{
				// Only an element named after the runtime type is read, and XmlSerializer writes
				// that same name, so renaming the class stops existing files from loading. A
				// missing Name attribute leaves Name null.
				this.Name = reader["Name"];
				// bool.Parse throws when an attribute is missing or is not "True"/"False" in any
				// casing, so all three flags are required.
				this.ShowOnline = bool.Parse(reader["ShowOnline"]);
				this.ShowOffline = bool.Parse(reader["ShowOffline"]);
				this.ShowOther = bool.Parse(reader["ShowOther"]);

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
			// bool.ToString writes "True" or "False" whatever the culture, and the reads above
			// parse that back.
			writer.WriteAttributeString("Name", this.Name);
			writer.WriteAttributeString("ShowOnline", this.ShowOnline.ToString());
			writer.WriteAttributeString("ShowOffline", this.ShowOffline.ToString());
			writer.WriteAttributeString("ShowOther", this.ShowOther.ToString());
		}
	}
}
