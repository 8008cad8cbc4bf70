/*
 * Covers XmlUser's password handling, its copy constructor and its XML form. The password is set,
 * checked and cleared only through methods, and HasPassword reports the state; a cleared user
 * accepts the empty string. A copy starts with the same password, but later changes to either user
 * stay separate. The list test reads three types through List<T> serialization on a task with a
 * timeout, so a reader that never moves on fails the test instead of hanging it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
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
            // The check is case sensitive.
            Assert.False(user.IsValidPassword("Secret"));

            user.ClearPassword();
            Assert.False(user.HasPassword);
            Assert.False(user.IsValidPassword("secret"));
            // After clearing, the empty string passes.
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

            // SetPassword on the copy does not reach the original, so each user holds its own
            // password state.
            Assert.True(user.IsValidPassword("secret"));
            Assert.False(user.IsValidPassword("other"));
        }

        [Fact]
        public void UserTypeIsOptionalButHasPasswordIsRequired()
        {
            var serializer = new XmlSerializer(typeof(XmlUser));

            var user = (XmlUser)serializer.Deserialize(new StringReader("<XmlUser Id=\"2\" UserName=\"op\" HasPassword=\"false\" UserGroupId=\"1\" />"));

            // With no UserType attribute, the user reads as LocalUser.
            Assert.Equal((2, UserType.LocalUser, false, 1), (user.Id, user.UserType, user.HasPassword, user.UserGroupId));
            // This input lacks the required HasPassword attribute, and UserName as well.
            Assert.Throws<InvalidOperationException>(() => serializer.Deserialize(new StringReader("<XmlUser Id=\"2\" UserGroupId=\"1\" />")));
        }

        /// <summary>
        /// Each element is consumed, so a list holds every entry once (a reader left on the element
        /// rereads it without end under Mono).
        /// </summary>
        [Fact]
        public void ListsOfUsersUserGroupsAndDynamicGroupsAreReadEntryByEntry()
        {
            var read = Task.Run(() =>
                ReadList<XmlUser>("<XmlUser Id=\"1\" UserName=\"a\" HasPassword=\"false\" UserGroupId=\"1\" /><XmlUser Id=\"2\" UserName=\"b\" HasPassword=\"false\" UserGroupId=\"1\" />").Select(u => u.UserName)
                    .Concat(ReadList<XmlUserGroup>("<XmlUserGroup Id=\"1\" Name=\"a\" /><XmlUserGroup Id=\"2\" Name=\"b\" />").Select(g => g.Name))
                    .Concat(ReadList<XmlDynamicGroup>("<XmlDynamicGroup Name=\"a\" ShowOnline=\"true\" ShowOffline=\"true\" ShowOther=\"true\" /><XmlDynamicGroup Name=\"b\" ShowOnline=\"true\" ShowOffline=\"true\" ShowOther=\"true\" />").Select(g => g.Name))
                    .ToArray());

            // Wait gives up after ten seconds and returns false if a reader loops, which fails the
            // test; the task itself keeps running.
            Assert.True(read.Wait(TimeSpan.FromSeconds(10)));
            // Three types with two entries each: every list must hold a, then b, exactly once.
            Assert.Equal(new[] { "a", "b", "a", "b", "a", "b" }, read.Result);
        }

        /// <summary>
        /// The root element is ArrayOf plus the type name, which is the name XmlSerializer expects
        /// for List&lt;T&gt; by default.
        /// </summary>
        private static List<T> ReadList<T>(string elements) =>
            (List<T>)new XmlSerializer(typeof(List<T>)).Deserialize(new StringReader($"<ArrayOf{typeof(T).Name}>{elements}</ArrayOf{typeof(T).Name}>"));
    }
}
