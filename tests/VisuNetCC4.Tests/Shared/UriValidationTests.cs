/*
 * Checks UriValidation.GetValidUrl: input is trimmed, http is added when no scheme is given, a
 * trailing path slash is dropped while a bare host gains one, and blank input or a non-web scheme
 * such as ftp gives null.
 */
using VisuNetCC4.Shared.Helper;
using Xunit;

namespace VisuNetCC4.Tests.Shared
{
    public class UriValidationTests
    {
        [Fact]
        public void WebAddressIsCompletedAndTrimmed()
        {
            Assert.Equal("http://example.com/a", UriValidation.GetValidUrl(" example.com/a/ "));
            Assert.Equal("https://example.com/", UriValidation.GetValidUrl("https://example.com"));
            // A dotted host name and an explicit port are kept as written.
            Assert.Equal("http://portal.plant.local:8443/hmi", UriValidation.GetValidUrl("portal.plant.local:8443/hmi"));
        }

        [Fact]
        public void BlankOrNonWebAddressGivesNull()
        {
            Assert.Null(UriValidation.GetValidUrl(null));
            Assert.Null(UriValidation.GetValidUrl(" "));
            Assert.Null(UriValidation.GetValidUrl("ftp://example.com/a"));
        }
    }
}
