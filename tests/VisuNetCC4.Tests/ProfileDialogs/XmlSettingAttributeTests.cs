using System;
using VisuNetCC4.ProfileDialogs.Common;
using Xunit;

namespace VisuNetCC4.Tests.ProfileDialogs
{
    public class XmlSettingAttributeTests
    {
        public class Settings
        {
            [XmlSetting(XmlSettingsOptions.Encrypted | XmlSettingsOptions.LoadFirst)]
            public virtual string Password { get; set; }

            [XmlSetting(default_value: "")]
            public virtual string Display { get; set; }

            [XmlSetting(nullHandling: XmlSettingsOptions.Optional, nullValue: "true")]
            public virtual bool Capture { get; set; }
        }

        // The editors' base class reads the attribute from the properties of the subclass that
        // DevExpress POCO generates, which overrides them.
        public class Generated : Settings
        {
            public override string Password { get; set; }

            public override string Display { get; set; }

            public override bool Capture { get; set; }
        }

        private static XmlSettingAttribute Read(string property) =>
            (XmlSettingAttribute)Attribute.GetCustomAttribute(typeof(Generated).GetProperty(property), typeof(XmlSettingAttribute));

        [Fact]
        public void OptionsAreReadThroughAnOverridingSubclass()
        {
            var password = Read(nameof(Settings.Password));
            var display = Read(nameof(Settings.Display));
            var capture = Read(nameof(Settings.Capture));

            Assert.True(password.IsEncrypted && password.IsRequired && !password.HasDefault);
            Assert.True(password.Priority < display.Priority);
            Assert.True(!display.IsEncrypted && display.IsRequired && display.HasDefault && display.Default == "");
            Assert.True(!capture.IsRequired && capture.Default == "true" && capture.Priority == display.Priority);
        }
    }
}
