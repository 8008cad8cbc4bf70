/*
 * Shows a NetworkAdapterInformation as its adapter name followed by its IP address in brackets;
 * any other value passes through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VisuNetServiceContracts;

namespace VisuNetCC4.Converter
{
    /// <summary>
    /// Shows a device's network adapter as its name and address.
    /// </summary>
    public class NetworkAdapterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is NetworkAdapterInformation adapter ? $"{adapter.NetworkAdapterName} ({adapter.IpAddress})" : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion is one-way; a binding that writes back gets an exception.
            throw new NotSupportedException();
        }
    }
}
