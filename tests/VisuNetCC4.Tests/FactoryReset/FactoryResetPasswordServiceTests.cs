/*
 * Pins the password hash for one fixed salt and checks that GenerateSalt returns sixteen fresh
 * random bytes, encoded as Base64, on each call.
 */
using System;
using LanroLin.FactoryReset.Shared.Services;
using Xunit;

namespace VisuNetCC4.Tests.FactoryReset
{
    public class FactoryResetPasswordServiceTests
    {
        [Fact]
        public void PasswordHashIsPbkdf2OfTheSalt()
        {
            // Any change to the derivation or its parameters changes this expected Base64 hash.
            Assert.Equal("hK4TlbPj11l0RA6jk5CJaz2smHGptOlBShk4aD6sIjl=", FactoryResetPasswordService.HashPassword("secret", "AAAAAAAAAAAAAAAAAAAAAA=="));
        }

        [Fact]
        public void EachSaltIsSixteenNewRandomBytes()
        {
            var first = FactoryResetPasswordService.GenerateSalt();
            var second = FactoryResetPasswordService.GenerateSalt();

            Assert.Equal(16, Convert.FromBase64String(first).Length);
            // Two salts taken one after the other differ.
            Assert.NotEqual(first, second);
        }
    }
}
