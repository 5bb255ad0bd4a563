/*
 * Mouse wheel scroll direction, internal to the app; Up is the zero default.
 */
namespace ConfigurationMaster.App.Models.Enum;

internal enum PointerWheelDirection
{
    Up,
    Down,
}
