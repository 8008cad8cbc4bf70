/*
 * Represents a user group with an integer Id, a name and a bindable privilege list, and writes it
 * to and reads it from XML as three attributes. Ids 0 and 1 mark the admin and default groups.
 * Name changes go through SetProperty of DevExpress BindableBase to raise change notifications.
 * The privilege list instance is fixed per object, and callers change its contents.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Globalization;
using System.Collections.Generic;
using DevExpress.Mvvm;
using VisuNetCC4.Infrastructure;

namespace VisuNetCC4.Models
{
    public class XmlUserGroup : BindableBase, IXmlSerializable
    {
        #region Fields

        private string _name;

        private readonly BindingListEx<Privilege> _privileges = new BindingListEx<Privilege>();
        #endregion 

        public XmlUserGroup(int id)
        {
            Id = id;
        }

        public XmlUserGroup(XmlUserGroup source)
        {
            Id = source.Id;
            _name = source.Name;
            // Privileges are passed to the BindingListEx constructor instead of the source's list
            // being reused as the field. Name is written through the field, so no change
            // notification is raised.
            _privileges = new BindingListEx<Privilege>(source._privileges);
        }

        private XmlUserGroup() { }   // to satisfy serialization

        #region Public Properties
        public string Name
        {
            get { return this._name; }
            set
            {
                // SetProperty is reached only when the value differs by ordinal string comparison,
                // so assigning the same name raises nothing here.
                if (this._name != value)
                {
                    SetProperty(ref _name, value, "Name");
                }            
            }
        }

        public int Id
        {
            get;
            private set;
        }

        public BindingListEx<Privilege> Privileges
        {
            get { return this._privileges; }
        }

        public bool IsAdminUserGroup
        {
            get { return Id == 0; }
        }

        public bool IsDefaultUserGroup
        {
            get { return Id == 1; }
        }

        /// <summary>
        /// True for either the admin group (Id 0) or the default user group (Id 1).
        /// </summary>
        public bool IsDefaultGroup
        {
            get { return Id == 0 || Id == 1; }
        }
        #endregion

        #region Public Methods

        public bool HasPrivilege(Privilege privilege)
        {
            return Privileges.Contains(privilege);
        }

        #endregion

        #region IXmlSerializable Implementations

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Reads only when the reader sits on an element whose local name equals the runtime
            // type name, for example "XmlUserGroup". Otherwise nothing is consumed and the object
            // keeps its values.
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == this.GetType().Name)
            {
                // Id is required: a missing attribute makes int.Parse throw.
                Id = int.Parse(reader["Id"], CultureInfo.InvariantCulture);
                Name = reader["Name"];
                string privilegeList = reader["Privileges"];
                // Privileges are appended to the existing list, not replacing it. Example: "3,7"
                // adds Privilege values 3 and 7, and an empty or missing attribute adds none.
                if (!string.IsNullOrEmpty(privilegeList))
                {
                    foreach (string privilege in privilegeList.Split(','))
                    {
                        this.Privileges.Add((Privilege)int.Parse(privilege));
                    }
                }

                // Read the next tag.
                reader.Read();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes attributes only, with no child elements, which matches ReadXml reading only
            // attributes and then calling Read once.
            writer.WriteAttributeString("Id", Id.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Name", Name);
            List<string> privileges = new List<string>();
            foreach (Privilege p in this.Privileges)
            {
                privileges.Add(((int)p).ToString(CultureInfo.InvariantCulture));
            }
            // Privileges become a comma-joined list of integer values, for example "2,5". An empty
            // list writes an empty string, which ReadXml reads back as no privileges.
            writer.WriteAttributeString("Privileges", string.Join(",", privileges));
        }
        #endregion
    }
}
