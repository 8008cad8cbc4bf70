/*
 * Reads XmlGroup with XmlSerializer: without the required Id attribute, Deserialize throws
 * InvalidOperationException, while a missing ParentGroupId reads as 0.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using VisuNetCC4.Models;
using Xunit;

namespace VisuNetCC4.Tests.Models
{
    public class XmlGroupTests
    {
        [Fact]
        public void IdIsRequiredAndParentGroupIdIsOptional()
        {
            var serializer = new XmlSerializer(typeof(XmlGroup));

            var group = (XmlGroup)serializer.Deserialize(new StringReader("<XmlGroup Id=\"4\" Name=\"Hall 2\" />"));

            Assert.Equal((4, "Hall 2", 0), (group.Id, group.Name, group.ParentGroupId));
            Assert.Throws<InvalidOperationException>(() => serializer.Deserialize(new StringReader("<XmlGroup Name=\"Hall 2\" />")));
        }
    }
}
