/*
 * Negates a bool in both directions, so it also fits two-way bindings.
 */
using Avalonia.Data.Converters;
using System;
using System.Globalization;

namespace ConfigurationMaster.App.Converters;

public class ReverseBoolConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Only an actual false yields true; null or non-bool input yields false.
        return (value as bool?) == false;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return (value as bool?) == false;
    }
}
