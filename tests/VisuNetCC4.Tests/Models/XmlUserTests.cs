using System;
using System.IO;
using System.Xml.Serialization;
using VisuNetCC4.Models;
using Xunit;

namespace VisuNetCC4.Tests.Models
{
    public class XmlUserTests
    {
        [Fact]
        public void PasswordIsSetCheckedAndCleared()
        {
            var user = new XmlUser(1) { UserName = "op" };

            user.SetPassword("secret");
            Assert.True(user.HasPassword);
            Assert.True(user.IsValidPassword("secret"));
            Assert.False(user.IsValidPassword("Secret"));

            user.ClearPassword();
            Assert.False(user.HasPassword);
            Assert.False(user.IsValidPassword("secret"));
            Assert.True(user.IsValidPassword(string.Empty));
        }

        [Fact]
        public void CopyKeepsThePasswordAndChangesOnItsOwn()
        {
            var user = new XmlUser(1) { UserName = "op" };
            user.SetPassword("secret");

            var copy = new XmlUser(user);
            Assert.True(copy.IsValidPassword("secret"));
            copy.SetPassword("other");

            Assert.True(user.IsValidPassword("secret"));
            Assert.False(user.IsValidPassword("other"));
        }

        [Fact]
        public void UserTypeIsOptionalButHasPasswordIsRequired()
        {
            var serializer = new XmlSerializer(typeof(XmlUser));

            var user = (XmlUser)serializer.Deserialize(new StringReader("<XmlUser Id=\"2\" UserName=\"op\" HasPassword=\"false\" UserGroupId=\"1\" />"));

            Assert.Equal((2, UserType.LocalUser, false, 1), (user.Id, user.UserType, user.HasPassword, user.UserGroupId));
            Assert.Throws<InvalidOperationException>(() => serializer.Deserialize(new StringReader("<XmlUser Id=\"2\" UserGroupId=\"1\" />")));
        }
    }
}
