/*
 * Checks three string extensions that vet a computer name: invalid characters, digits only and
 * reserved words. PANEL-01 passes all three. Underscores, spaces inside a name and symbols such as
 * the degree sign count as invalid. Reserved words must match the whole name, and letter case does
 * not matter. The empty string trips neither the digits-only check nor the reserved word check.
 */
using VisuNetCC4.Shared.Helper;
using Xunit;

namespace VisuNetCC4.Tests.Shared
{
    public class ComputerNameValidationStringExtensionsTests
    {
        [Fact]
        public void UsualComputerNamePassesEveryCheck()
        {
            Assert.False("PANEL-01".ContainsInvalidCharactersForComputerName());
            Assert.False("PANEL-01".ContainsAllNumbers());
            Assert.False("PANEL-01".IsReservedComputerNameWord());
        }

        [Fact]
        public void PunctuationSpacesAndUnderscoresAreNotAllowed()
        {
            Assert.True("PANEL_01".ContainsInvalidCharactersForComputerName());
            Assert.True("PANEL 01".ContainsInvalidCharactersForComputerName());
            Assert.True("PANEL°01".ContainsInvalidCharactersForComputerName());
            // A lone space is not reported, unlike the space inside PANEL 01.
            Assert.False(" ".ContainsInvalidCharactersForComputerName());
        }

        [Fact]
        public void NameOfDigitsOnlyIsCaught()
        {
            Assert.True("123".ContainsAllNumbers());
            Assert.False("12a".ContainsAllNumbers());
            // The empty string has no digits, so it does not count as all numbers.
            Assert.False("".ContainsAllNumbers());
        }

        [Fact]
        public void ReservedWordsMatchWholeNamesIgnoringCase()
        {
            Assert.True("server".IsReservedComputerNameWord());
            Assert.True("Local System".IsReservedComputerNameWord());
            // SERVER1 contains a reserved word but is not one, so only whole names match.
            Assert.False("SERVER1".IsReservedComputerNameWord());
            Assert.False("".IsReservedComputerNameWord());
        }
    }
}
