/*
 * Checks rules of the sample device's configuration after the app has loaded it: how step logic
 * shows and hides groups, how device values pass into editors and back, how number editors keep
 * limits, which tab content each step gets, and how a write-result pipe message is parsed. Each
 * test first awaits StartLoaded and only then pulls its services from ServiceInjector, so it reads
 * the services of the app that this start brought up.
 */
using System.Text.Json.Nodes;
using Avalonia.Headless.XUnit;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.App.Services.ParameterValue;
using ConfigurationMaster.App.Services.Tabs;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.App.ViewModels.Inputs.ComboBox;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.Manipulation;
using ConfigurationMaster.ConfigurerIntegration.Interfaces;
using ConfigurationMaster.Model;
using ConfigurationMaster.Model.Communication.WriteParametersResult;
using ConfigurationMaster.NamedPipe;
using ConfigurationMaster.Services;
using Xunit;
using static ConfigurationMaster.App.Tests.SampleConfigurator;

namespace ConfigurationMaster.App.Tests;

/// <summary>
/// The rules the jobs rest on, on the sample device's configuration as the app loaded it.
/// </summary>
public class AppRuleTests
{
    /// <summary>
    /// With mode "0" the first step keeps only its first group and the second step's parameters are
    /// inactive; with "1" both groups show and those parameters are active.
    /// </summary>
    [AvaloniaTheory]
    [InlineData("0", new[] { "Регулирование" }, false)]
    [InlineData("1", new[] { "Регулирование", "Автоматический режим" }, true)]
    public async Task StepLogicShowsAndHidesGroupsAndParameters(string mode, string[] groups, bool extraStepActive)
    {
        await StartLoaded();
        var root = ServiceInjector.GetService<WizardRoot>()!;
        var modeParameter = root.GetParameterById("parametr2");

        // The other mode first, so the logic has to bring back what it hid before.
        foreach (var value in new[] { mode == "0" ? "1" : "0", mode })
        {
            modeParameter.SetValue(value);
            // Logic runs over every step of every block after each value change, so group and
            // parameter visibility reflects the value just set.
            root.Blocks.SelectMany(b => b.Steps).ToList().ForEach(s => root.ExecuteLogic(s));
        }

        // Group names are compared in order on the first step, while every parameter of the second
        // step must match the expected IsActive.
        var steps = root.Blocks.Single(b => b.Name == "block_setup").Steps;
        Assert.Equal(groups, steps[0].Groups.Select(g => g.Name));
        Assert.All(steps[1].Parameters, p => Assert.Equal(extraStepActive, p.IsActive));
    }

    [AvaloniaTheory]
    [InlineData("1001", typeof(StringInputViewModel), "Котельная 2")]
    [InlineData("1002", typeof(ComboBoxViewModel), "0")]
    [InlineData("1004", typeof(DecimalInputViewModel), "21.5")]
    [InlineData("1005", typeof(IntegerInputViewModel), "-7")]
    [InlineData("1006", typeof(IntegerInputViewModel), "20")]
    public async Task DeviceValuesConvertToEditorsAndBack(string uid, Type editorType, string newValue)
    {
        await StartLoaded();
        var values = ServiceInjector.GetService<IValueService>()!;
        var parameter = ServiceInjector.GetService<IDeviceContext>()!.GetParameter(uid)!;

        // The change callback is an empty lambda, so edit notifications are dropped here.
        var editor = values.GetInputViewModel(parameter, (_, _) => { });

        Assert.IsType(editorType, editor);
        // The editor built from the device value must give back the same string, so the conversion
        // round-trips unchanged.
        Assert.Equal(parameter.ParameterValueModel.GetString(), values.GetValueModel(editor, parameter.ElementType).GetString());
        // A new device value (DeviceData) reaches the editor.
        var deviceValue = values.GetValueModel(editor, parameter.ElementType);
        // The value model read from the editor is reused to carry the new value, and the check
        // compares against its GetString rather than the raw text.
        deviceValue.SetValue(newValue);
        values.SetValue(editor, deviceValue, parameter.ElementType);
        Assert.Equal(deviceValue.GetString(), values.GetValueModel(editor, parameter.ElementType).GetString());
    }

    [AvaloniaFact]
    public async Task TextInputRevertsToDeviceValueBeforeAnyEdit()
    {
        await StartLoaded();
        var parameter = ServiceInjector.GetService<IDeviceContext>()!.GetParameter("1001")!;
        var editor = ServiceInjector.GetService<IValueService>()!.GetInputViewModel(parameter, (_, _) => { });

        // Reverting before any edit must leave the editor unchanged, since its value already
        // equals the device value.
        editor.Revert();

        Assert.False(editor.IsChanged());
    }

    /// <summary>
    /// For UID 1005, -150 and 150 are both rejected and the value stays -2, while -5 is accepted.
    /// For 1004, "21,5" reads as 21.5 and "00" as 0.
    /// </summary>
    [AvaloniaTheory]
    [InlineData("1005", "-150", "MinValueIs", "-100", -2)]
    [InlineData("1005", "150", "MaxValueIs", "100", -2)]
    [InlineData("1005", "-5", null, null, -5)]
    [InlineData("1006", "0", "MinValueIs", "1", 10)]
    [InlineData("1004", "200", "MaxValueIs", "150", 20.5)]
    [InlineData("1004", "-60", "MinValueIs", "-50", 20.5)]
    [InlineData("1004", "21,5", null, null, 21.5)]
    [InlineData("1004", "00", null, null, 0)]
    public async Task NumberInputsKeepDeviceLimits(string uid, string input, string? error, string? limit, double value)
    {
        await StartLoaded();
        var parameter = ServiceInjector.GetService<IDeviceContext>()!.GetParameter(uid)!;
        var editor = ServiceInjector.GetService<IValueService>()!.GetInputViewModel(parameter, (_, _) => { });

        editor.SetValue(input);

        // With no error the expected text is empty; otherwise it is the localized resource text, a
        // space and the limit, e.g. the MinValueIs text followed by " -100".
        var expected = error is null ? string.Empty : $"{Localization.Error.ResourceManager.GetString(error)} {limit}";
        // Only integer and decimal editors expose Error and GetValue here; any other editor type
        // fails the test by throwing.
        var (actualError, actualValue) = editor switch
        {
            IntegerInputViewModel integer => (integer.Error, integer.GetValue()),
            DecimalInputViewModel number => (number.Error, number.GetValue()),
            _ => throw new InvalidOperationException(),
        };
        Assert.Equal(expected, actualError);
        // The case value arrives as double because attribute arguments cannot be decimal
        // constants, so it is cast before comparing.
        Assert.Equal((decimal)value, actualValue);
    }

    /// <summary>
    /// The block and the step's index within it choose the tab content type, e.g. the third step of
    /// block_setup gets the total tab.
    /// </summary>
    [AvaloniaTheory]
    [InlineData("block_setup", 0, typeof(DefaultTabContentViewModel))]
    [InlineData("block_setup", 2, typeof(TotalTabContentViewModel))]
    [InlineData("block_service", 0, typeof(CalibrationTabContentViewModel))]
    [InlineData("block_service", 1, typeof(ManipulationTabContentViewModel))]
    public async Task TabKindFollowsStepDeviceControl(string block, int step, Type tabType)
    {
        await StartLoaded();
        var root = ServiceInjector.GetService<WizardRoot>()!;

        // The tab service gets the device context, the chosen step, an ignoring callback and the
        // wizard root.
        var tab = ServiceInjector.GetService<ITabService>()!.GetTabContent(ServiceInjector.GetService<IDeviceContext>()!,
            root.Blocks.Single(b => b.Name == block).Steps[step], (_, _) => { }, root);

        Assert.IsType(tabType, tab);
    }

    [AvaloniaTheory]
    [InlineData("Записано", "", false)]
    [InlineData("", "Нет связи с прибором", true)]
    public async Task WriteResultKeepsDescriptionAndErrorText(string description, string errorText, bool isError)
    {
        await StartLoaded();
        // The IsType check below requires a message with this MessageType to resolve to a
        // WriteParametersResultMessageModel.
        var message = new JsonObject
        {
            ["MessageType"] = 4, ["MessageId"] = Guid.NewGuid(), ["RequestId"] = Guid.NewGuid(), ["IsError"] = isError,
            ["ErrorMessage"] = string.Empty, ["DeviceId"] = Guid.NewGuid(), ["DeviceName"] = "SAMPLE-01",
            ["WriteValueResults"] = new JsonArray(new JsonObject
            {
                ["ParameterId"] = Guid.NewGuid(), ["ParameterName"] = "Уставка температуры",
                ["Description"] = description, ["ErrorText"] = errorText, ["IsError"] = isError,
            }),
        };

        // The JSON is serialized and wrapped in pipe event arguments, as a received message would
        // arrive; IsType both checks and casts the result.
        var result = Assert.IsType<WriteParametersResultMessageModel>(ServiceInjector.GetService<IInMessageService>()!
            .ResolveMessage(new NamedPipeMessageReceivedEventArgs(message.ToJsonString()))).WriteValueResults.Single();

        // One tuple comparison checks that description, error text and error flag all come through
        // unchanged.
        Assert.Equal((description, errorText, isError), (result.Description, result.ErrorText, result.IsError));
    }

    /// <summary>
    /// Starts the app through the sample configurator and waits until its view model reports a
    /// selected device.
    /// </summary>
    private static async Task StartLoaded()
    {
        var configurator = await StartAsync();
        await WaitUntil(() => configurator.ViewModel.DeviceViewModel.IsDeviceSelected);
    }
}
