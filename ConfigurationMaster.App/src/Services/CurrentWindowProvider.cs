/*
 * Picks the window that file pickers and other helper dialogs attach to in a classic desktop
 * application. It tries the first window reporting IsActive, then the main window, and throws
 * InvalidOperationException when neither exists.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using System;
using System.Linq;

namespace ConfigurationMaster.App.Services;

public class CurrentWindowProvider : IWindowProvider
{
    /// <summary>
    /// Метод получения окна для запуска вспомогательных окон
    /// </summary>
    public Window GetActiveWindow()
    {
        // When Application.Current is null or the lifetime is not a classic desktop one, there is
        // no window list, so control falls through to the throw at the end.
        if (Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            var activeWindow = desktop.Windows.FirstOrDefault(w => w.IsActive);

            // No window is active when the application itself lacks focus, so the main window
            // serves as the fallback owner.
            if (activeWindow == null)
            {
                activeWindow = desktop.MainWindow;
                if (activeWindow == null)
                {
                    throw new InvalidOperationException("No active window found");
                }
            }

            return activeWindow;
        }

        throw new InvalidOperationException("No active window found");
    }
}
