using Avalonia;
using Avalonia.Input;
using ConfigurationMaster.App.Models.Enum;

namespace ConfigurationMaster.App.Extensions;

internal static class EventArgsExtensions
{
    /// <summary>
    /// True when the property really took another value.
    /// </summary>
    internal static bool IsPropertyChanged(this AvaloniaPropertyChangedEventArgs change) =>
        !Equals(change.OldValue, change.NewValue);

    /// <summary>
    /// A positive vertical delta is a step up, anything else a step down.
    /// </summary>
    internal static PointerWheelDirection GetPointerWheelDirection(this PointerWheelEventArgs e) =>
        e.Delta.Y > 0 ? PointerWheelDirection.Up : PointerWheelDirection.Down;
}
