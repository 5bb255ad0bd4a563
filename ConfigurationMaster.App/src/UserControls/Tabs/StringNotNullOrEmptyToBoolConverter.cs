/*
 * Avalonia one-way value converter that yields true only for a non-empty string; converting back
 * throws.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace ConfigurationMaster.App.UserControls.Tabs
{
    public class StringNotNullOrEmptyToBoolConverter : IValueConverter
    {
        public static readonly StringNotNullOrEmptyToBoolConverter Instance = new();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-string values, null included, become null through the as cast and so yield
            // false.
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
