/*
 * Turns a license key and a minimum supported profile version from a multi-binding into license
 * information by calling LicenseInformationService.GetLicenseInformation. The first bound value
 * must be a non-blank string, and the second must be a Version or a string; anything else yields
 * null, so the target simply shows nothing. The conversion only runs one way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using VisuNetCC4.Shared.Localization;
using VisuNetCC4.Shared.Properties;
using VisuNetCC4.Shared.Services;

namespace VisuNetCC4.Shared.Converters
{
    public class LicenseKeyConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Version minSupportedProfileVersion = null;

            if (values.Length != 2)
                return null;


            // A first value that is not a string also lands here, because the as cast yields null.
            if (String.IsNullOrWhiteSpace(values[0] as string))
            {
                return null;
            }
            else
            {
                if (values[1] is Version)
                {
                    minSupportedProfileVersion = (Version) values[1];
                }
                else if (values[1] is string)
                {
                    var minSupportedProfileVersionString = (string) values[1];
                    // A blank string is read as version 0.0, the lowest minimum. A non-blank
                    // string that cannot be parsed, such as "abc", makes the Version constructor
                    // throw instead of returning null.
                    if (String.IsNullOrWhiteSpace(minSupportedProfileVersionString))
                        minSupportedProfileVersion = new Version();
                    else
                        minSupportedProfileVersion = new Version(minSupportedProfileVersionString);
                }
                else
                {
                    return null;
                }
            }


            return LicenseInformationService.GetLicenseInformation((string)values[0], minSupportedProfileVersion);
        }

        /// <summary>
        /// Reverse binding is not supported, so this must only be used in one-way bindings.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
