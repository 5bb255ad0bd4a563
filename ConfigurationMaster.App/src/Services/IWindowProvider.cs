/*
 * Gives callers the active Avalonia window through an interface instead of a direct lookup.
 */
using Avalonia.Controls;

namespace ConfigurationMaster.App.Services;

public interface IWindowProvider
{
    Window GetActiveWindow();
}
