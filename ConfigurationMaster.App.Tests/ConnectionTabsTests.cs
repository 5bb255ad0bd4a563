/*
 * Drives the connection tabs the way a user does: the app is started with a wizard file and
 * device, the setup block is chosen as the mode, and tabs are stepped forward until the wanted tab
 * view model is current. Each test then checks the tab's view model, the controls rendered for it,
 * and the CSV rows the export produces. StepTo and AssertCsv are the shared helpers for stepping
 * and for checking the export.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.App.UserControls.Tabs.KxyConnections;
using ConfigurationMaster.App.UserControls.Tabs.MellelixConnections;
using ConfigurationMaster.App.ViewModels;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyConnection;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyValidation;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;
using Xunit;
using static ConfigurationMaster.App.Tests.SampleConfigurator;

namespace ConfigurationMaster.App.Tests;

/// <summary>
/// The connection tabs as a user reaches them: the configurator starts the app for the sample
/// device, the mode is chosen, and the wizard is stepped on to the tab.
/// </summary>
public class ConnectionTabsTests
{
    /// <summary>
    /// Runs for both version folders, whose wizard files may resolve to different connection logic.
    /// </summary>
    [AvaloniaTheory]
    [InlineData("1.1.8")]
    [InlineData("1.3.2")]
    public async Task MellelixTabShowsTerminalsWithWiringWarnings(string version)
    {
        var configurator = await StartAsync(wizard: WizardFile($"MELLELIX360/BRIDATRA-24.01/{version}/BRIDATRA-24.01.json"),
            device: "BRIDATRA-24.01");
        await configurator.SelectMode("block_setup");
        var (window, viewModel) = (configurator.Window, configurator.ViewModel);

        var tab = await StepTo<MellelixConnectionTabContentViewModel>(viewModel);

        Assert.Equal("Сигналы, подключаемые к BRIDATRA", tab.MainConnection!.DeviceName);
        Assert.Equal("Дискретный вход: функция 1", tab.MainConnection.Ports.First(p => p.Port == "DI1").Text);
        // Single with a predicate requires exactly one connected device whose name ends with
        // ПРМ-24.1.
        var prm = Assert.Single(tab.ConnectedDevices, d => d.DeviceName.EndsWith("ПРМ-24.1"));
        Assert.Contains("подключается к ПРМ-2", prm.DeviceConnectionWarning);
        // The view shows the extra modules with their warnings.
        await WaitUntil(() => window.GetVisualDescendants().OfType<DeviceConnectionsControl>().Count() > 1);
        // The view must show a visible TextBlock named WarningDescription carrying the same
        // warning text as the view model.
        Assert.Contains(window.GetVisualDescendants().OfType<TextBlock>(),
            t => t.Name == "WarningDescription" && t.Text == prm.DeviceConnectionWarning && t.IsEffectivelyVisible);
        // The export must contain the main module's first input row and the extra module's
        // warning.
        await AssertCsv(tab, "DI1;Дискретный вход: функция 1", prm.DeviceConnectionWarning);
    }

    [AvaloniaFact]
    public async Task KxyValidationAndConnectionTabs()
    {
        var configurator = await StartAsync(wizard: WizardFile("KXY/KXY1-M02/1.0.0/KXY1-M02.json"), device: "KXY1-M02");
        await configurator.SelectMode("block_setup");
        var (window, viewModel) = (configurator.Window, configurator.ViewModel);

        // The validation tab is reached before the connection tab; the second StepTo continues
        // from the current tab, so this order matters.
        var validation = await StepTo<KxyValidationViewModel>(viewModel);
        Assert.True(validation.IsValid);
        Assert.Equal(["Конфигурация корректна"], validation.ConfigurationErrors);
        // Waits until the validation control has actually rendered the success text, not just set
        // it in the view model.
        await WaitUntil(() => window.GetVisualDescendants().OfType<KxyValidationTabControl>()
            .SelectMany(v => v.GetVisualDescendants().OfType<TextBlock>()).Any(t => t.Text == "Конфигурация корректна"));

        var connection = await StepTo<KxyConnectionViewModel>(viewModel);
        Assert.Equal("Компрессор 1: авария", connection.MainConnection!.Ports.First(p => p.Port == "DI1").Text);
        Assert.True(connection.IsPrmVisible);
        Assert.Equal("Кнопка ПУСК", connection.PrmConnection!.Ports.First(p => p.Port == "DI4").Text);
        // Exactly two connection controls are expected: the main module and the extra module shown
        // when IsPrmVisible is true.
        await WaitUntil(() => window.GetVisualDescendants().OfType<DeviceConnectionsControl>().Count() == 2);
        await AssertCsv(connection, "DI1;Компрессор 1: авария", "DI4;Кнопка ПУСК");
    }

    private static async Task<T> StepTo<T>(MainWindowViewModel viewModel) where T : TabContentViewModelBase
    {
        // Selects the next tab at most ten times and stops as soon as the current tab content is
        // of type T.
        for (var i = 0; i < 10 && viewModel.CurrentTabContent is not T; i++)
        {
            viewModel.Tabs.SelectNextTab();
            // Awaits WaitUntil with a condition that holds at once before the loop checks
            // CurrentTabContent again.
            await WaitUntil(() => true);
        }

        // If ten steps did not reach a T tab, this assertion fails the test.
        return Assert.IsAssignableFrom<T>(viewModel.CurrentTabContent);
    }

    /// <summary>
    /// The tab's rows as the Export button writes them to a CSV file.
    /// </summary>
    private static async Task AssertCsv(TabContentViewModelBase tab, params string[] lines)
    {
        // A GUID file name in the temp folder keeps each export apart from other runs.
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
        try
        {
            // ExportToCsv reports success as a bool, which must be true before the file is read.
            Assert.True(await new ParametersExportService().ExportToCsv(file, tab.GetParametersForExport()));
            var written = await File.ReadAllLinesAsync(file);
            // Each expected fragment must occur inside some written line; line order and the rest
            // of the line are not checked.
            foreach (var line in lines)
                Assert.Contains(written, l => l.Contains(line));
        }
        finally
        {
            // Deleting in finally removes the file even when an assertion above fails.
            File.Delete(file);
        }
    }
}
