/*
 * Turns the multi-binding values into a license state through LicenseKeyConverter, then looks up a
 * localized display string for that state in the Enums resources. Any result that is not a
 * LicenseInfoEnum falls back to InvalidInconsistent, and a missing resource entry yields an
 * I18N_-prefixed key so the gap stays visible on screen.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VisuNetCC4.Shared.Properties;
using VisuNetServiceContracts;


namespace VisuNetCC4.Shared.Converters
{
    /// <summary>
    /// Converter class for translating a <see cref="LicenseInfoEnum"/> to a localized <see cref="string"/>.
    /// Uses the resources key LicenseInfoEnum_<see cref="LicenseInfoEnum"/> and <see cref="LicenseKeyConverter"/>.
    /// </summary>
    public class LocalizedLicenseKeyConverter : IMultiValueConverter
    {
        private readonly LicenseKeyConverter converter = new LicenseKeyConverter();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Default used whenever the inner converter returns anything other than a
            // LicenseInfoEnum, such as null.
            var result = LicenseInfoEnum.InvalidInconsistent;
            var returnedValue = converter.Convert(values, targetType, parameter, culture);
            if (returnedValue is LicenseInfoEnum licenseInfoEnum)
            {
                result = licenseInfoEnum;
            }
            return GetNameFromLicenseEnum(result, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only; binding back throws.
            throw new NotSupportedException();
        }

        public string GetNameFromLicenseEnum(LicenseInfoEnum licenseInfo, CultureInfo culture)
        {
            // For example InvalidInconsistent becomes the key LicenseInfoEnum_InvalidInconsistent;
            // an undefined numeric value gives a null name, which concatenates as nothing, leaving
            // just LicenseInfoEnum_.
            var key = Enum.GetName(typeof(LicenseInfoEnum), licenseInfo);
            key = "LicenseInfoEnum_" + key;
            // When the lookup yields null, the raw key prefixed with I18N_ is returned so missing
            // translations show up instead of blank text.
            return (Enums.ResourceManager.GetString(key, culture) ?? "I18N_" + key);
        }
    }
}
