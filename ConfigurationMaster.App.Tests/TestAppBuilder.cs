using Avalonia;
using Avalonia.Headless;
using ConfigurationMaster.App.Tests;

[assembly: AvaloniaTestApplication(typeof(TestAppBuilder))]

namespace ConfigurationMaster.App.Tests;

/// <summary>
/// The app as Program builds it, on the headless platform.
/// </summary>
public class TestAppBuilder
{
    public static AppBuilder BuildAvaloniaApp() =>
        Program.BuildAvaloniaApp().UseHeadless(new AvaloniaHeadlessPlatformOptions());
}
