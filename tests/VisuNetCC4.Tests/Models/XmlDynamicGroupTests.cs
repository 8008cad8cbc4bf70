/*
 * Deserializes XmlDynamicGroup from attributes and expects the three Show flags to parse in any
 * letter case, including TRUE and False, which the default xs:boolean reading would reject. A
 * missing ShowOther must make Deserialize throw InvalidOperationException.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using VisuNetCC4.Models;
using Xunit;

namespace VisuNetCC4.Tests.Models
{
    public class XmlDynamicGroupTests
    {
        [Fact]
        public void FlagsAreRequiredAndReadInAnyCase()
        {
            var serializer = new XmlSerializer(typeof(XmlDynamicGroup));

            var group = (XmlDynamicGroup)serializer.Deserialize(new StringReader("<XmlDynamicGroup Name=\"Live\" ShowOnline=\"true\" ShowOffline=\"FALSE\" ShowOther=\"True\" />"));

            Assert.Equal(("Live", true, false, true), (group.Name, group.ShowOnline, group.ShowOffline, group.ShowOther));
            Assert.Throws<InvalidOperationException>(() => serializer.Deserialize(new StringReader("<XmlDynamicGroup Name=\"Live\" ShowOnline=\"true\" ShowOffline=\"false\" />")));
        }
    }
}
