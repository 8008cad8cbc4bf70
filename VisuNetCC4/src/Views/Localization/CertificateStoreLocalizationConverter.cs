using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Data;

namespace VisuNetCC4.Views.Localization
{
    /// <summary>
    /// This class provides the logic for a Data Converter to convert a
    /// CertificateStore value into its localized string representation.
    /// </summary>
    public class CertificateStoreLocalizationConverter : IValueConverter
    {
        private static ResourceManager resourceManager;

        /// <summary>
        /// Converts level into its friendly name string representation.
        /// </summary>
        /// <param name="value">Expects a CertificateStore and returns its friendly name equivalent.</param>
        /// <param name="targetType">Must be of string type.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>The converted friendly name of the CertificateStore.</returns>
        public Object Convert(Object value, Type targetType, Object parameter,
            CultureInfo culture)
        {
            // Returning the input unchanged lets non-string targets and null pass through without
            // lookup.
            if (value == null || targetType != typeof(string))
            {
                return value;
            }

            // The resource manager is created lazily once and shared by every instance of the
            // converter.
            if (resourceManager == null)
                resourceManager = new ResourceManager("VisuNetCC4.Properties.Enums", typeof(CertificateStoreLocalizationConverter).Assembly);

            // Resource keys take the form CertificateStore_ followed by the value's string form;
            // if a key is missing, the original value is shown instead.
            return resourceManager.GetString(string.Format("CertificateStore_{0}", value)) ?? value;
        }

        // This converter only works one way and not back.
        public Object ConvertBack(Object value, Type targetType, Object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
