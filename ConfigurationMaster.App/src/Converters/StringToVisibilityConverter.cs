/*
 * Reports as a bool whether a bound string has visible content; Instance lets markup share one
 * converter object.
 */
using Avalonia.Data;
using Avalonia.Data.Converters;
using System;
using System.Globalization;

namespace ConfigurationMaster.App.Converters;

public class StringToVisibilityConverter : IValueConverter
{
    public static readonly StringToVisibilityConverter Instance = new StringToVisibilityConverter();
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Null, non-string, empty and whitespace-only values all give false.
        return !string.IsNullOrWhiteSpace(value as string);
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
