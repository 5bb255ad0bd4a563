/*
 * Maps a bound bool to one of two configurable brushes, for one-way bindings only.
 */
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace ConfigurationMaster.App.Converters;

public class BoolToBrushConverter : IValueConverter
{
   public IBrush TrueBrush { get; set; } = Brushes.Black;
   public IBrush FalseBrush { get; set; } = Brushes.Gray;

   public object Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
   {
      // Non-bool input, including null, yields UnsetValue, so the target property is left unset
      // rather than given either brush.
      return value is bool boolValue ?
         boolValue ? TrueBrush : FalseBrush 
         : Avalonia.AvaloniaProperty.UnsetValue;
   }

   public object ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
   {
      throw new NotSupportedException();
   }
}
