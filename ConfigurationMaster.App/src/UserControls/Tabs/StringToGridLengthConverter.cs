/*
 * Avalonia one-way converter that sizes a grid row or column from a string: blank gives zero,
 * anything else a single star share.
 */
using System;
using System.Globalization;
using Avalonia.Controls;
using Avalonia.Data.Converters;

namespace ConfigurationMaster.App.UserControls.Tabs
{
    public class StringToGridLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Whitespace-only text such as "  " also collapses to zero, and non-strings become
            // null through the cast.
            return string.IsNullOrWhiteSpace(value as string) ? new GridLength(0) : GridLength.Star;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
