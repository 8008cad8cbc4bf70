/*
 * Checks that XmlUserGroup.Privileges reads as an empty collection, not null, both when the
 * Privileges attribute is an empty string and when it is missing.
 */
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
