/*
 * Checks that ProfileStateEnumConverter turns a ProfileStateEnum value into its resource text
 * under the invariant culture with no descriptor context, and parses that same text back into the
 * value.
 */
using System.Globalization;
using VisuNetCC4.Shared.Converters;
using VisuNetServiceContracts;
using Xunit;

namespace VisuNetCC4.Tests.Shared
{
    public class ProfileStateEnumConverterTests
    {
        [Fact]
        public void StateIsShownAsItsResourceTextAndReadBack()
        {
            var converter = new ProfileStateEnumConverter();

            var text = converter.ConvertTo(null, CultureInfo.InvariantCulture, ProfileStateEnum.ConnectionFailed, typeof(string));

            Assert.Equal("Connection failed", text);
            // Feeding the produced text back in shows the mapping works in both directions, not
            // only for display.
            Assert.Equal(ProfileStateEnum.ConnectionFailed, converter.ConvertFrom(null, CultureInfo.InvariantCulture, text));
        }
    }
}
