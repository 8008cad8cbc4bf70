/*
 * Loads XmlProject the way Load does, through an XDocument reader, to check which parts are
 * required. A missing GlobalId or Version is expected as an InvalidOperationException from the
 * serializer that wraps an ArgumentNullException. A missing Guid yields a new non-empty one, and
 * missing sections yield empty lists. Unknown elements in the project or in a device are skipped
 * without failing the load.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;
using VisuNetCC4.Models;
using VisuNetCC4.Shared.Services;
using Xunit;

namespace VisuNetCC4.Tests.Models
{
    public class XmlProjectTests
    {
        [Fact]
        public void GlobalIdAndVersionAreRequired()
        {
            var noGlobalId = Assert.Throws<InvalidOperationException>(() => Load("<XmlProject Version=\"4.0.0\"><Groups /></XmlProject>"));
            var noVersion = Assert.Throws<InvalidOperationException>(() => Load("<XmlProject GlobalId=\"3\"><Groups /></XmlProject>"));

            // The inner ArgumentNullException shows the load failed on the missing value and not
            // on the XML itself.
            Assert.IsType<ArgumentNullException>(noGlobalId.InnerException);
            Assert.IsType<ArgumentNullException>(noVersion.InnerException);
        }

        [Fact]
        public void GuidAndSectionsOtherThanGroupsAreOptional()
        {
            var project = Load("<XmlProject Version=\"4.0.0\" GlobalId=\"3\"><Groups /></XmlProject>");

            Assert.Equal(3, project.Id);
            Assert.NotEqual(Guid.Empty, project.Guid);
            Assert.Empty(project.DynamicGroups);
            Assert.Empty(project.Devices);
            Assert.Empty(project.Users);
            Assert.Empty(project.UserGroups);
        }

        [Fact]
        public void UnknownElementsAreSkippedAndMissingDeviceValuesKeepTheirDefaults()
        {
            var project = Load(
                "<XmlProject Version=\"4.0.0\" GlobalId=\"3\"><Groups /><Archive><XmlGroup Id=\"9\" /></Archive>" +
                "<Devices><Note>old</Note><XmlRMDevice><Name>PLC</Name><HostName>PLC</HostName><Port>8080</Port><Colour>red</Colour></XmlRMDevice></Devices>" +
                "</XmlProject>");

            // The XmlGroup inside the unknown Archive element is not picked up, so Groups stays
            // empty.
            Assert.Empty(project.Groups);
            var device = Assert.Single(project.Devices);
            Assert.Equal(("PLC", 8080), (device.Name, device.Port));
            // A device with no password element is expected to hold the hash of the empty string.
            Assert.Equal(PasswordHashingService.HashPassword(string.Empty), device.PasswordHash);
            // OfflineData is created even so, but with no synchronization recorded its
            // LastSynchronizationTime stays null.
            Assert.Null(device.OfflineData.LastSynchronizationTime);
        }

        private static XmlProject Load(string text)
        {
            using (var textReader = new StringReader(text))
            {
                var document = XDocument.Load(textReader);
                // The serializer reads from an XmlReader over the loaded tree, not from the text
                // directly.
                return (XmlProject)new XmlSerializer(typeof(XmlProject)).Deserialize(document.CreateReader());
            }
        }
    }
}
