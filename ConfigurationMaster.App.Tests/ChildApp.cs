using Avalonia;

namespace ConfigurationMaster.App.Tests;

/// <summary>
/// Entry point of the test assembly when it runs as a process of its own: starts the app as Program
/// does (desktop lifetime, first argument the language) on the headless platform, so a test can see
/// the process end.
/// </summary>
internal static class ChildApp
{
    public static void Main(string[] args) => TestAppBuilder.BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
}
