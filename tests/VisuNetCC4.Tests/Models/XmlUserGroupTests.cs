using System.IO;
using System.Linq;
using System.Xml.Serialization;
using VisuNetCC4.Models;
using Xunit;

namespace VisuNetCC4.Tests.Models
{
    public class XmlUserGroupTests
    {
        [Fact]
        public void CopyHasItsOwnPrivilegeList()
        {
            var group = new XmlUserGroup(1) { Name = "Users" };
            group.Privileges.Add(Privilege.CAN_UPLOAD_SETTINGS);
            group.Privileges.Add(Privilege.CAN_EDIT_PROFILES);

            var copy = new XmlUserGroup(group);
            copy.Privileges.Add(Privilege.CAN_FIRMWARE_UPDATE);
            group.Privileges.Remove(Privilege.CAN_UPLOAD_SETTINGS);

            Assert.Equal("Users", copy.Name);
            Assert.Equal(new[] { Privilege.CAN_UPLOAD_SETTINGS, Privilege.CAN_EDIT_PROFILES, Privilege.CAN_FIRMWARE_UPDATE }, copy.Privileges.ToArray());
            Assert.Equal(new[] { Privilege.CAN_EDIT_PROFILES }, group.Privileges.ToArray());
        }

        [Fact]
        public void EmptyOrMissingPrivilegesGiveNone()
        {
            var serializer = new XmlSerializer(typeof(XmlUserGroup));

            var empty = (XmlUserGroup)serializer.Deserialize(new StringReader("<XmlUserGroup Id=\"1\" Name=\"Users\" Privileges=\"\" />"));
            var missing = (XmlUserGroup)serializer.Deserialize(new StringReader("<XmlUserGroup Id=\"2\" Name=\"Guests\" />"));

            Assert.Empty(empty.Privileges);
            Assert.Empty(missing.Privileges);
        }
    }
}
