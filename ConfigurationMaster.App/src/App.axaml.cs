/*
 * Starts the desktop app once the framework is ready: it builds the dependency injection
 * container, gives it to ServiceInjector, picks the UI culture and opens the main window bound to
 * its view model. The culture is set before the window is created. Under a non-desktop lifetime
 * none of this runs and only the base method is called.
 */
using System;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Microsoft.Extensions.DependencyInjection;
using ConfigurationMaster.App.ViewModels;
using ConfigurationMaster.App.Views;
using ConfigurationMaster.Services;
using ConfigurationMaster.Services.Extensions;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Services.LocalizationService;

namespace ConfigurationMaster.App;

public partial class App : Application
{
    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        LogExtensions.LogInfo(nameof(App), nameof(OnFrameworkInitializationCompleted), "started");

        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {

            var services = new ServiceCollection();
            services.AddServices();
            var provider = services.BuildServiceProvider();

            // ServiceInjector receives the provider here, before the main window view model is
            // resolved through it.
            ServiceInjector.Create(provider);
            SetCurrentLanguage(desktop, provider);

            var mainWindowViewModel = ServiceInjector.GetService<MainWindowViewModel>();

            desktop.MainWindow = new MainWindow
            {
                DataContext = mainWindowViewModel,
            };
        }

        base.OnFrameworkInitializationCompleted();
    }




    private void SetCurrentLanguage(IClassicDesktopStyleApplicationLifetime desktopAppLifetime, IServiceProvider provider)
    {
        string language = string.Empty;
        // The first command-line argument, if any, is the culture name: launching with "de-DE"
        // calls SetCulture("de-DE"), while no arguments or a blank first one call
        // SetDefaultCulture.
        if (desktopAppLifetime.Args?.Length > 0)
        {
            language = desktopAppLifetime.Args[0];
        }

        var localizationService = provider.GetRequiredService<ILocalizationService>();
        if (!string.IsNullOrWhiteSpace(language))
        {
            localizationService.SetCulture(language);
        }
        else
        {
            localizationService.SetDefaultCulture();
        }
    }
}
