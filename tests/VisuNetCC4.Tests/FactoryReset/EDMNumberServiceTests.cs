/*
 * Covers the EDM number helpers, which split a number into its base and its trailing version
 * letter and rank version letters against each other.
 */
using LanroLin.FactoryReset.Shared.Services;
using Xunit;

namespace VisuNetCC4.Tests.FactoryReset
{
    public class EDMNumberServiceTests
    {
        [Fact]
        public void BaseAndVersionLetterAreSplitOff()
        {
            Assert.Equal("18-123456", EDMNumberService.GetEDMBaseNumber("18-123456B"));
            // The prefix may be longer, and a lowercase version letter is returned in uppercase.
            Assert.Equal("118-123456", EDMNumberService.GetEDMBaseNumber("118-123456b"));
            Assert.Equal('B', EDMNumberService.GetEDMVersion("118-123456b"));
            Assert.Equal('\0', EDMNumberService.GetEDMVersion("18-123456"));
        }

        [Fact]
        public void LaterLetterIsHigherIgnoringCase()
        {
            Assert.True(EDMNumberService.IsEDMVersionHigherOrEqual('C', 'B'));
            Assert.True(EDMNumberService.IsEDMVersionHigherOrEqual('B', 'B'));
            Assert.True(EDMNumberService.IsEDMVersionHigherOrEqual('b', 'B'));
            Assert.False(EDMNumberService.IsEDMVersionHigherOrEqual('A', 'B'));
            // A number without a letter yields the null character, which ranks below every letter.
            Assert.False(EDMNumberService.IsEDMVersionHigherOrEqual('\0', 'A'));
        }
    }
}
