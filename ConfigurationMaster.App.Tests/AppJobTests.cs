/*
 * End-to-end tests that run the app in Avalonia's headless mode against SampleConfigurator, which
 * sends configuration, device data and window positions and records what the app sends back in the
 * numbered lists that Received returns. Each test starts the app with StartAsync and usually picks
 * a mode block on the title page with SelectMode. It then drives view models, commands or routed
 * events and polls with WaitUntil, since the app answers messages and commands asynchronously. One
 * test instead starts the app as a child process over a named pipe, to check how it exits.
 */
using System.Diagnostics;
using System.Globalization;
using System.IO.Pipes;
using System.Text;
using System.Text.Json.Nodes;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.VisualTree;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.App.UserControls;
using ConfigurationMaster.App.UserControls.Tabs;
using ConfigurationMaster.App.ViewModels;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.App.ViewModels.Inputs.ComboBox;
using ConfigurationMaster.App.ViewModels.ParameterList;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.Manipulation;
using ConfigurationMaster.App.Views;
using ConfigurationMaster.Model;
using ConfigurationMaster.Services;
using Xunit;
using static ConfigurationMaster.App.Tests.SampleConfigurator;

namespace ConfigurationMaster.App.Tests;

/// <summary>
/// The app's jobs on the sample device SAMPLE-01, run as its users run them: the configurator's
/// messages come through the channel and the user's actions go through the controls' view models.
/// </summary>
public class AppJobTests
{
    [AvaloniaFact]
    public async Task TitlePageChoosesMode()
    {
        var configurator = await StartAsync();

        await configurator.SelectMode("block_setup");

        // The block_setup mode has three steps in this order, and the first step is selected right
        // away.
        Assert.Equal(["Общие", "Дополнительно", "Итог"], configurator.Tabs().Select(t => t.StepName));
        Assert.Equal("Общие", configurator.SelectedTab);
        // The window caption joins the mode's title with the name of the selected step.
        Assert.Equal("Полная настройка: Общие", configurator.ViewModel.WindowCaption);
    }

    [AvaloniaFact]
    public async Task NavigatesTabs()
    {
        var configurator = await StartAsync();
        await configurator.SelectMode("block_setup");

        configurator.Press(MainContentButtonType.Next);
        await WaitUntil(() => configurator.SelectedTab == "Дополнительно");
        // Raises a KeyUp of Right on the single tab strip, so the second move checks the keyboard
        // path and not the button.
        configurator.Window.GetVisualDescendants().OfType<TabsUserControl>().Single()
            .RaiseEvent(new KeyEventArgs { RoutedEvent = InputElement.KeyUpEvent, Key = Key.Right });
        await WaitUntil(() => configurator.SelectedTab == "Итог");
        // The last tab offers Finish instead of Next.
        Assert.True(configurator.Button(MainContentButtonType.Finish).Visible);
        Assert.False(configurator.Button(MainContentButtonType.Next).Visible);

        // Previous on the last step goes back one step, not to the first.
        configurator.Press(MainContentButtonType.Previous);
        await WaitUntil(() => configurator.SelectedTab == "Дополнительно");
    }

    [AvaloniaFact]
    public async Task EditsParametersWithTheirEditorsAndStepLogic()
    {
        var configurator = await StartAsync();
        await configurator.SelectMode("block_setup");
        // Rows keys each shown row by its parameter Uid, so each parameter's editor type can be
        // checked with IsType.
        var rows = Rows(configurator);

        Assert.Equal("Котельная 1", Assert.IsType<StringInputViewModel>(rows["1001"]).GetValue());
        Assert.Equal(20.5m, Assert.IsType<DecimalInputViewModel>(rows["1004"]).GetValue());
        var correction = Assert.IsType<IntegerInputViewModel>(rows["1005"]);
        Assert.Equal(-2, correction.GetValue());
        // -150 lies below the minimum of -100, so Error holds the localized minimum text followed
        // by the bound.
        correction.SetValue("-150");
        Assert.Equal($"{Localization.Error.MinValueIs} -100", correction.Error);

        // Manual mode hides the step "Дополнительно"; automatic mode shows it again.
        var mode = Assert.IsType<ComboBoxViewModel>(rows["1002"]);
        // Items are picked by Value and not by text, so the check holds in either UI language.
        mode.SetSelectedItem(mode.Items.Single(i => i.Value == 0));
        await WaitUntil(() => !configurator.Tabs().Any(t => t.StepName == "Дополнительно"));
        mode.SetSelectedItem(mode.Items.Single(i => i.Value == 1));
        await WaitUntil(() => configurator.Tabs().Any(t => t.StepName == "Дополнительно"));
    }

    [AvaloniaFact]
    public async Task ShowsStepDescription()
    {
        var configurator = await StartAsync();
        await configurator.SelectMode("block_setup");

        var description = configurator.ViewModel.CurrentTabContent.Description;
        // The text is checked both in the view model and as a rendered Run, since the control
        // turns the HTML description into inlines.
        Assert.Contains("Общие настройки прибора.", description.Description);
        Assert.Equal(SampleDir, description.ConfigurationPath);
        await WaitUntil(() => configurator.Window.GetVisualDescendants().OfType<TextBlock>()
            .Any(t => t.IsEffectivelyVisible && t.Inlines!.OfType<Run>().Any(r => r.Text == "Общие настройки прибора.")));

        // The lines of a preformatted text stay apart.
        var control = configurator.Window.GetVisualDescendants().OfType<TabContentDescription>().First(c => c.IsEffectivelyVisible);
        // Setting Description on the control itself skips the view model, so only the control's
        // rendering is tested: the newline inside pre must become a LineBreak between two Runs.
        control.Description = "<html><body><pre>Первая строка\nВторая строка</pre></body></html>";
        await WaitUntil(() => control.GetVisualDescendants().OfType<TextBlock>().Any(t => string.Join("|",
            t.Inlines!.Select(i => i is Run r ? r.Text : i is LineBreak ? "br" : "?")) == "Первая строка|br|Вторая строка"));
    }

    [AvaloniaFact]
    public async Task WritesChangedParametersToDevice()
    {
        var configurator = await StartAsync();
        await configurator.SendDeviceData();
        await configurator.SelectMode("block_setup");

        ((DecimalInputViewModel)Rows(configurator)["1004"]).SetValue("21,5");
        ((IntegerInputViewModel)Rows(configurator)["1005"]).SetValue("-7");
        configurator.Press(MainContentButtonType.Writing);

        // Waits for exactly one write message; Single below fails if more than one has arrived.
        await WaitUntil(() => configurator.Received(2).Count == 1);
        var write = configurator.Received(2).Single();
        Assert.True(write["WriteToDevice"]!.GetValue<bool>());
        Assert.Equal(configurator.DeviceId, write["DeviceId"]!.GetValue<Guid>());
        // Keys each written parameter by Uid and keeps TypedValue as raw JSON. So 21.5 is checked
        // as a JSON number with a point, although it was typed as 21,5.
        var values = write["Parameters"]!.AsArray()
            .ToDictionary(p => configurator.Uid(p!)!, p => p!["ParameterValueMessage"]!["TypedValue"]!.ToJsonString());
        Assert.Equal(new Dictionary<string, string> { ["1004"] = "21.5", ["1005"] = "-7" }, values);
        // The reply ends the button's loader.
        await WaitUntil(() => !configurator.Button(MainContentButtonType.Writing).IsLoading);
    }

    [AvaloniaTheory]
    [InlineData("block_setup", "Калибровка")]
    [InlineData("block_quick", "title page")]
    [InlineData("block_service", "closed")]
    public async Task FinishGoesOnAsItsTypeSays(string block, string expected)
    {
        var configurator = await StartAsync();
        await configurator.SendDeviceData();
        await configurator.SelectMode(block);
        ((DecimalInputViewModel?)Rows(configurator).GetValueOrDefault("1004"))?.SetValue("22");
        // Steps forward until Next is hidden, which marks the last step, the one that shows
        // Finish.
        while (configurator.Button(MainContentButtonType.Next).Visible)
        {
            configurator.Press(MainContentButtonType.Next);
            await WaitUntil(() => true);
        }

        configurator.Press(MainContentButtonType.Finish);

        // Each block's Finish acts in its own way: block_setup goes on to the step Калибровка,
        // block_quick brings back the title page window, and block_service closes the main window.
        switch (expected)
        {
            case "closed":
                await WaitUntil(() => !configurator.Window.IsVisible);
                break;
            case "title page":
                await WaitUntil(() => configurator.Window.OwnedWindows.OfType<TitlePageWindow>().Any(w => w.IsVisible));
                break;
            default:
                // finish_2 opens the next block, and the changes go to the configurator without a
                // write to the device.
                await WaitUntil(() => configurator.SelectedTab == expected);
                // Single also requires that exactly one write message was sent by this point.
                Assert.False(configurator.Received(2).Single()["WriteToDevice"]!.GetValue<bool>());
                break;
        }
    }

    [AvaloniaFact]
    public async Task CancelAsksBeforeClosing()
    {
        var configurator = await StartAsync();
        await configurator.SelectMode("block_setup");

        configurator.Press(MainContentButtonType.Cancel);
        // Declining in the confirmation box leaves the main window open; only a confirmation
        // closes it.
        await Answer(configurator, yes: false);
        Assert.True(configurator.Window.IsVisible);

        configurator.Press(MainContentButtonType.Cancel);
        await Answer(configurator, yes: true);
        await WaitUntil(() => !configurator.Window.IsVisible);
    }

    [AvaloniaTheory]
    [InlineData(0, "Общие")]
    [InlineData(3, "Итог")]
    public async Task ExportsTabAsCsv(int tab, string tabName)
    {
        var configurator = await StartAsync();
        await configurator.SelectMode("block_setup");
        // Index 0 is Общие and 3 is Итог; selecting by index reaches the tab without the Next
        // button.
        configurator.ViewModel.Tabs.SetSelectedTab(tab);
        await WaitUntil(() => configurator.ViewModel.CurrentTabContent.TabName == tabName);

        // A fresh temporary file for each theory case, deleted once read, so the cases share no
        // file.
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
        await ServiceInjector.GetService<IParametersExportService>()!
            .ExportToCsv(file, configurator.ViewModel.CurrentTabContent.GetParametersForExport());

        var lines = File.ReadAllLines(file);
        File.Delete(file);
        // Each row is "group - name;value", and the enumeration exports its text Автоматический,
        // not its number; both rows are expected from either tab.
        Assert.Contains("Регулирование - Коррекция датчика;-2", lines);
        Assert.Contains("Общие - Режим работы;Автоматический", lines);
    }

    [AvaloniaFact]
    public async Task OpensChartForTabParameters()
    {
        var configurator = await StartAsync();
        await configurator.SelectMode("block_setup");

        // The wizard's "Graph" step button is not shown on purpose; its command is the chart job.
        configurator.Press(MainContentButtonType.Graph);

        // The chart request lists ParameterIds. Each one is wrapped as {Id: ...} so that Uid reads
        // it like a parameter object, and the list is sorted because its order is not checked.
        await WaitUntil(() => configurator.Received(1).Count == 1);
        var ids = configurator.Received(1).Single()["ParameterIds"]!.AsArray()
            .Select(id => configurator.Uid(new JsonObject { ["Id"] = id!.DeepClone() })).Order();
        Assert.Equal(["1001", "1002", "1003", "1004", "1005", "1006"], ids);
        await WaitUntil(() => !configurator.Button(MainContentButtonType.Graph).IsLoading);
    }

    [AvaloniaFact]
    public async Task SummaryListsBlockParameters()
    {
        var configurator = await StartAsync();
        await configurator.SelectMode("block_setup");
        ((DecimalInputViewModel)Rows(configurator)["1004"]).SetValue("21");

        configurator.ViewModel.Tabs.SetSelectedTab(3);
        await WaitUntil(() => configurator.SelectedTab == "Итог");

        // Each row reads "group - name: value"; the 21 shows that the edit made on the first step
        // reached the summary.
        var rows = configurator.Shown<Parameter>().Select(p => $"{p.NameWithGroup}: {p.Value}").ToList();
        // Eight rows, including one from the Дополнительно step, so the summary gathers rows from
        // more than one step.
        Assert.Equal(8, rows.Count);
        Assert.Contains("Регулирование - Уставка температуры: 21", rows);
        Assert.Contains("Дополнительно - Задержка включения: 30", rows);
        // The export labels the rows as the tab shows them.
        Assert.Equal(configurator.Shown<Parameter>().Select(p => p.NameWithGroup),
            configurator.ViewModel.CurrentTabContent.GetParametersForExport().Select(e => e.ParameterName));
    }

    [AvaloniaFact]
    public async Task CalibratesAfterTabsAreRebuilt()
    {
        var configurator = await StartAsync();
        await configurator.SendDeviceData();
        // Waits until the device is online before choosing block_service, whose title-page button
        // is disabled while the status is not 0.
        await WaitUntil(() => configurator.ViewModel.DeviceViewModel.IsOnline);
        await configurator.SelectMode("block_service");
        // The configurator sends the configuration again while the app runs; the new tabs work alike.
        await configurator.SendConfiguration(Wizard);
        // The mode is picked again because the resent configuration rebuilds the tabs.
        await configurator.SelectMode("block_service");
        var calibration = Assert.IsType<CalibrationTabContentViewModel>(configurator.ViewModel.CurrentTabContent);

        // Starting through the command sends one message to Received(7) and locks the other step
        // while calibration runs.
        calibration.StartButtonViewModel.ButtonCommand.Execute(null);
        await WaitUntil(() => configurator.Received(7).Count == 1);
        // While it runs, the other tab is locked.
        await WaitUntil(() => configurator.Tabs().Single(t => t.StepName == "Ручное управление").IsDisabled);

        // Stage 4 ends the calibration.
        await WaitUntil(() => calibration.IsStarted);
        // Parameter 2888448 is set to 4 and sent as device data. That value makes the app send one
        // Received(9) message and unlock the other step.
        configurator.SetDeviceValue("2888448", 4);
        await configurator.SendDeviceData();
        await WaitUntil(() => configurator.Received(9).Count == 1);
        await WaitUntil(() => !configurator.Tabs().Single(t => t.StepName == "Ручное управление").IsDisabled);
        // The block still has its two steps after calibration ends.
        Assert.Equal(2, configurator.Tabs().Count);
    }

    [AvaloniaFact]
    public async Task ManipulatesValve()
    {
        var configurator = await StartAsync();
        await configurator.SendDeviceData();
        await configurator.SelectMode("block_service");

        // Entering the next step sends one Received(10) message. The valve bar then follows
        // parameter 1404416 from device data, so 40 shows as 40%.
        configurator.Press(MainContentButtonType.Next);
        await WaitUntil(() => configurator.Received(10).Count == 1);
        configurator.SetDeviceValue("1404416", 40);
        await configurator.SendDeviceData();
        await WaitUntil(() => configurator.Shown<ValvePositionProgressBarViewModel>().Single().LabelText == "40%");

        configurator.Shown<ManipulationButtonViewModel>().Single(b => b.ManipulationButtonType == ManipulationButtonType.Up)
            .ButtonCommand.Execute(null);
        // Pressing Up once gives two writes, each with TypedValue 2 in its first parameter.
        await WaitUntil(() => configurator.Received(2).Count == 2);
        Assert.All(configurator.Received(2), m => Assert.Equal(2,
            m["Parameters"]![0]!["ParameterValueMessage"]!["TypedValue"]!.GetValue<int>()));

        // A reset that the device refuses gives the controls back.
        configurator.WriteErrorText = "Нет связи с прибором";
        var reset = configurator.Shown<ManipulationButtonViewModel>().Single(b => b.ManipulationButtonType == ManipulationButtonType.ResetAccidents);
        reset.ButtonCommand.Execute(null);
        // The reset is the third write. With WriteErrorText set, the refused reply must still take
        // the button out of loading and enable it again.
        await WaitUntil(() => configurator.Received(2).Count == 3);
        await WaitUntil(() => !reset.IsLoading && !reset.Disabled);

        configurator.Press(MainContentButtonType.Previous);
        // Leaving the step with Previous sends one Received(12) message.
        await WaitUntil(() => configurator.Received(12).Count == 1);
    }

    [AvaloniaFact]
    public async Task ShowsDeviceStatus()
    {
        var configurator = await StartAsync();
        TitlePageWindow? titlePage = null;
        // Keeps the title page window once it appears, so its mode buttons can be checked after
        // each status change.
        await WaitUntil(() => (titlePage = configurator.Window.OwnedWindows.OfType<TitlePageWindow>().FirstOrDefault()) is not null);
        // Status 1 disables block_service and leaves block_setup available; status 0 brings the
        // device online and enables block_service again.
        await configurator.SendDeviceData(status: 1);
        await WaitUntil(() => ModeButtons(titlePage!).Single(b => b.ButtonFunction == "block_service").Disabled);
        Assert.False(configurator.ViewModel.DeviceViewModel.IsOnline);
        Assert.False(ModeButtons(titlePage!).Single(b => b.ButtonFunction == "block_setup").Disabled);

        await configurator.SendDeviceData(status: 0);
        await WaitUntil(() => configurator.ViewModel.DeviceViewModel.IsOnline);
        Assert.False(ModeButtons(titlePage!).Single(b => b.ButtonFunction == "block_service").Disabled);
    }

    [AvaloniaFact]
    public async Task MovesToConfiguratorPosition()
    {
        var configurator = await StartAsync();
        await configurator.SelectMode("block_setup");

        await configurator.SendPosition(50, 60);

        // The window takes the position the configurator sent and stays shown with no owned window
        // left open.
        await WaitUntil(() => configurator.Window.Position == new PixelPoint(50, 60));
        Assert.True(configurator.Window.IsVisible);
        Assert.Empty(configurator.Window.OwnedWindows);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task ExitsOnCloseApplicationOrLostChannel(bool closeApplication)
    {
        // The server side of the pipe is created before the app starts, under the name the app
        // connects to, so its connection finds a server waiting.
        var pipe = new NamedPipeServerStream("fenleLixConfigurationMaster", PipeDirection.InOut,
            NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        // Runs the test assembly's ChildApp under dotnet, with ru as the culture argument.
        using var app = Process.Start("dotnet", [typeof(ChildApp).Assembly.Location, "ru"]);
        try
        {
            await pipe.WaitForConnectionAsync().WaitAsync(TimeSpan.FromSeconds(30));
            if (closeApplication)
            {
                // A message is a four-byte length from BitConverter followed by the UTF-8 JSON;
                // here MessageType is 3.
                var body = Encoding.UTF8.GetBytes(new JsonObject { ["MessageType"] = 3, ["MessageId"] = Guid.NewGuid() }.ToJsonString());
                await pipe.WriteAsync(BitConverter.GetBytes(body.Length));
                await pipe.WriteAsync(body);
                await pipe.FlushAsync();
            }
            else
            {
                // Disposing the server end breaks the channel, which must end the app just as the
                // close message does.
                await pipe.DisposeAsync();
            }

            // Either way the app must exit within 15 seconds with exit code 0.
            await app.WaitForExitAsync().WaitAsync(TimeSpan.FromSeconds(15));
            Assert.Equal(0, app.ExitCode);
        }
        finally
        {
            // Kills the child if an assertion or a timeout left it running, so no process outlives
            // the test.
            if (!app.HasExited) app.Kill();
            await pipe.DisposeAsync();
        }
    }

    [AvaloniaFact]
    public async Task ShowsErrorPanel()
    {
        // The wizard path points at a file that does not exist; the error panel must show while
        // the window stays fully opaque.
        var configurator = await StartAsync(wizard: Path.Combine(SampleDir, "missing.json"));

        await WaitUntil(() => configurator.ViewModel.ErrorMessageViewModel.ErrorText != string.Empty);
        Assert.Contains(configurator.Window.GetVisualDescendants().OfType<ErrorMesssageControl>(), c => c.IsEffectivelyVisible);
        Assert.Equal(1, configurator.Window.Opacity);
    }

    [AvaloniaTheory]
    [InlineData("en", "Address")]
    [InlineData("ru", "Адрес")]
    public async Task UsesLanguageOfFirstArgument(string culture, string addressLabel)
    {
        var configurator = await StartAsync(culture);
        await WaitUntil(() => configurator.ViewModel.DeviceViewModel.IsDeviceSelected);

        // The address label follows the culture given as the first argument.
        Assert.Contains(configurator.Window.GetVisualDescendants().OfType<Label>(), l => Equals(l.Content, addressLabel));
        // Threads that inherit nothing from the UI thread format numbers alike.
        string? threadCulture = null;
        var thread = new Thread(() => threadCulture = CultureInfo.CurrentCulture.Name);
        // UnsafeStart does not flow the execution context, so the culture the new thread reports
        // cannot come from the UI thread's context, only from the process defaults.
        thread.UnsafeStart();
        thread.Join();
        Assert.Equal(culture, threadCulture);
    }

    /// <summary>
    /// ToDictionary throws if two shown rows share a Uid.
    /// </summary>
    private static Dictionary<string, InputViewModelBase> Rows(SampleConfigurator configurator) =>
        configurator.Shown<ParameterViewModel>().ToDictionary(r => r.RootParameter!.Com.Uid, r => r.ParameterValue);

    /// <summary>
    /// Waits for the message box the window owns, runs its confirm or cancel command, then waits
    /// until the box is hidden.
    /// </summary>
    private static async Task Answer(SampleConfigurator configurator, bool yes)
    {
        UserControls.MessageBox? box = null;
        await WaitUntil(() => (box = configurator.Window.OwnedWindows.OfType<UserControls.MessageBox>().FirstOrDefault()) is not null);
        var viewModel = (MessageBoxViewModel)box!.DataContext!;
        (yes ? viewModel.ConfirmCommand : viewModel.CancelCommand).Execute(null);
        await WaitUntil(() => !box.IsVisible);
    }
}
