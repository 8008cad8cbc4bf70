using System;
using System.Globalization;
using VisuNetCC4.Shared.Converters;
using VisuNetCC4.Shared.Services;
using VisuNetServiceContracts;
using Xunit;

namespace VisuNetCC4.Tests.Shared
{
    public class LicenseInfoEnumConverterTests
    {
        // LicenseKeyConverter and LocalizedLicenseKeyConverter are WPF multi-value converters that
        // Mono cannot load; they hand the key to the same service and read the same resource text.
        [Fact]
        public void KeyIsShownAsAnInvalidLicenceAndNoKeyAsNoLicence()
        {
            var converter = new LicenseInfoEnumConverter();
            var withKey = LicenseInformationService.GetLicenseInformation("AAAA-BBBB-CCCC", new Version(5, 3));
            var withoutKey = LicenseInformationService.GetLicenseInformation(" ", new Version(5, 3));

            Assert.Equal("Invalid license", converter.ConvertTo(null, CultureInfo.InvariantCulture, withKey, typeof(string)));
            Assert.Equal("No license", converter.ConvertTo(null, CultureInfo.InvariantCulture, withoutKey, typeof(string)));
        }
    }
}
