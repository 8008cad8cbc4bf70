using System;
using VisuNetCC4.Shared.Services;
using VisuNetCC4.Shared.Models;
using System.Windows.Data;

namespace VisuNetCC4.Shared.Converters
{
    public class LicenseKeyConverter : IMultiValueConverter
    {
        /// <summary>
        /// Expects the license key string first and the version second, as either a Version or a
        /// string. Any other shape yields null.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            Version version=null;
            if (values.Length != 2) return null;

            if (string.IsNullOrWhiteSpace(values[0] as string)) return null;
            if (values[1] is Version) version = (Version)values[1];
            else if (values[1] is string)
            {
                var vg = (string)values[1];
                if (string.IsNullOrWhiteSpace(vg))
                {
                    // A blank version string becomes version 0.0.
                    version = new Version();
                }
                else
                {
                    // A malformed version string throws here, and nothing in this method catches
                    // it.
                    version = new Version(vg);
                }
            }
            else return null;
            return LicenseInformationService.GetLicenseInformation((string)values[0],
                version);
        }

        /// <summary>
        /// Only one-way binding is supported.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
