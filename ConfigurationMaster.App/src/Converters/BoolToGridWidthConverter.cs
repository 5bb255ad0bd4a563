/*
 * Sizes a grid column or row from a bool: true gives one star share, while false or any non-bool
 * input collapses it to zero pixels.
 */
using Avalonia.Controls;
using Avalonia.Data.Converters;
using System.Globalization;


namespace ConfigurationMaster.App.Converters;

public class BoolToGridWidthConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        bool showPrevText = false;
        int flag = 0;

        if (value is bool b)
        {
            showPrevText = b;
            flag = 1;
        }

        // flag stays 0 for non-bool input, so the AND is 0 whatever showPrevText holds.
        return ((flag & (showPrevText
            ? 1
            : 0)) != 0)
            ? new GridLength(1, GridUnitType.Star)
            : new GridLength(0, GridUnitType.Pixel);
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
