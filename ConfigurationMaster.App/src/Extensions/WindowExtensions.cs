/*
 * Data-context lookup for windows and access to the desktop main window.
 */
using Avalonia.Controls;
using ConfigurationMaster.App.Exceptions;
using Avalonia.Controls.ApplicationLifetimes;

namespace ConfigurationMaster.App.Extensions;

public static class WindowExtensions
{
    internal static T GetDataContext<T>(this Window w)
        where T : class
    {
        return w.DataContext as T ??
               throw new FailedToGetDataContextException(nameof(T));
    }
    
    public static Window GetMainWindow()
    {
        if (Avalonia.Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime
            {
                MainWindow: not null
            } desktop)
        {
            // Get the main window but do not show it again
            return desktop.MainWindow;
        }

        // Without a classic desktop lifetime or a set main window, a new Window is returned and
        // not shown, so callers never get null.
        return new Window();
    }

}
