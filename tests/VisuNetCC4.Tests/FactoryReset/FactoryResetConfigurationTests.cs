using System.IO;
using System.Xml.Serialization;
using LanroLin.FactoryReset.Shared.Models;
using Xunit;

namespace VisuNetCC4.Tests.FactoryReset
{
    public class FactoryResetConfigurationTests
    {
        [Fact]
        public void DefaultConfigurationIsCompleteAndSurvivesTheConfigurationFile()
        {
            var serializer = new XmlSerializer(typeof(FactoryResetConfiguration));
            var writer = new StringWriter();

            serializer.Serialize(writer, new FactoryResetConfiguration());
            var loaded = (FactoryResetConfiguration)serializer.Deserialize(new StringReader(writer.ToString()));

            Assert.DoesNotContain("NetworkInterfaceDatas", writer.ToString());
            Assert.False(string.IsNullOrWhiteSpace(loaded.FactoryResetSalt));
            Assert.False(string.IsNullOrWhiteSpace(loaded.FactoryResetPassword));
            Assert.Equal(string.Empty, loaded.NetworkShareParameters.Path);
            Assert.Equal(string.Empty, loaded.NetworkShareParameters.Username);
            Assert.Equal(string.Empty, loaded.NetworkShareParameters.Password);
        }
    }
}
