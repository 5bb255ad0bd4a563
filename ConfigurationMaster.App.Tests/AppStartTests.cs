using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using ConfigurationMaster.App.ViewModels;
using Xunit;
using static ConfigurationMaster.App.Tests.SampleConfigurator;

namespace ConfigurationMaster.App.Tests;

/// <summary>
/// The app started as the configurator starts it: App joins the services and opens the main window,
/// whose view model connects to the configurator's channel. The test plays the configurator's end.
/// </summary>
public class AppStartTests
{
    [AvaloniaFact]
    public async Task StartsAndWaitsForConfigurator()
    {
        // The app's pipe client connects to the configurator's channel.
        var window = (await ConnectAsync()).Window;

        var viewModel = Assert.IsType<MainWindowViewModel>(window.DataContext);
        Assert.True(window.IsVisible);
        Assert.Equal(1, window.Opacity);
        Assert.False(viewModel.DeviceViewModel.IsDeviceSelected);
        Assert.Contains(window.GetVisualDescendants().OfType<Label>(),
            l => Equals(l.Content, "Устройство не выбрано") && l.IsEffectivelyVisible);
    }

    [AvaloniaFact]
    public async Task ShowsDeviceFromConfiguration()
    {
        var wizardFile = Path.Combine(AppContext.BaseDirectory, "TestData", "TESTDEV", "TESTDEV.json");
        var window = (await StartAsync(wizard: wizardFile, device: "TESTDEV")).Window;

        var viewModel = Assert.IsType<MainWindowViewModel>(window.DataContext);
        await WaitUntil(() => viewModel.DeviceViewModel.IsDeviceSelected);
        Assert.Equal(string.Empty, viewModel.ErrorMessageViewModel.ErrorText);
        Assert.Equal("Стенд 1 (TESTDEV)", viewModel.DeviceViewModel.Name);
        Assert.Equal("17", viewModel.DeviceViewModel.Address);
        Assert.Contains(window.GetVisualDescendants().OfType<Label>(), l => Equals(l.Content, "Стенд 1 (TESTDEV)"));
    }
}
