using System.Buffers.Binary;
using System.IO.Pipes;
using System.Text;
using System.Text.Json.Nodes;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;
using Avalonia.VisualTree;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.ViewModels;
using ConfigurationMaster.App.ViewModels.Tabs;
using ConfigurationMaster.App.ViewModels.TitlePage;
using ConfigurationMaster.App.Views;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.In;
using ConfigurationMaster.Model;
using ConfigurationMaster.Model.Communication;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

// The app's services are reached through one static injector, so the app runs one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConfigurationMaster.App.Tests;

/// <summary>
/// Plays the configurator's end of the channel for a device description (the sample device SAMPLE-01
/// unless another is named): starts the app as the configurator starts it, sends ConfigureDevice with
/// a wizard and the device's parameters, keeps the device's values, answers every request as the
/// configurator does and records what the app sends.
/// </summary>
internal sealed class SampleConfigurator
{
    private const string Channel = "fenleLixConfigurationMaster";
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);
    // The app exits when its channel closes, so the channels stay open until the test process ends.
    private static readonly List<NamedPipeServerStream> OpenChannels = [];
    private static readonly string[] CalibrationUids = ["1321216", "2888448", "1404416", "1321472"];
    private static readonly string[] ManipulationUids = ["2321408", "1404160", "1404416", "1321472", "1396992", "1321728"];

    private readonly NamedPipeServerStream _pipe;
    private readonly string _device;
    private readonly SemaphoreSlim _sendLock = new(1, 1);
    private readonly JsonArray _parameters;
    private readonly Dictionary<string, Guid> _ids = [];
    private readonly Dictionary<string, JsonNode> _values = [];
    private readonly HashSet<string> _periodical = [];
    private readonly List<JsonNode> _received = [];

    public static string SampleDir => WizardFile("Samples/SAMPLE-01/1.0.0");
    public static string Wizard => Path.Combine(SampleDir, "SAMPLE-01.json");

    /// <summary>
    /// A file of the checkout's wizard configurations, by its path below JalmenexConfigurations.
    /// </summary>
    public static string WizardFile(string relativePath) =>
        Path.Combine(AppContext.BaseDirectory, "TestData", "JalmenexConfigurations", relativePath);

    public Guid DeviceId { get; } = Guid.NewGuid();
    // When set, the device refuses every written parameter with this text.
    public string WriteErrorText { get; set; } = string.Empty;
    public Window Window { get; }
    public MainWindowViewModel ViewModel => (MainWindowViewModel)Window.DataContext!;

    /// <summary>
    /// The device as its description (TestData/Devices) gives it; values of the given UIDs are replaced.
    /// </summary>
    private SampleConfigurator(string device, IDictionary<int, int>? values = null,
        NamedPipeServerStream? pipe = null, Window? window = null)
    {
        _pipe = pipe!;
        Window = window!;
        _device = device;
        var description = Path.Combine(AppContext.BaseDirectory, "TestData", "Devices", device + ".json");
        _parameters = JsonNode.Parse(File.ReadAllText(description))!["Parameters"]!.AsArray();
        foreach (var parameter in _parameters)
        {
            var uid = parameter!["Uid"]!.ToString();
            _ids[uid] = Guid.NewGuid();
            _values[uid] = values != null && values.TryGetValue(int.Parse(uid), out var value)
                ? value
                : parameter["Value"]!.DeepClone();
        }
    }

    /// <summary>
    /// Starts the app with the culture as its first argument and sends it the configuration.
    /// </summary>
    public static async Task<SampleConfigurator> StartAsync(string culture = "ru", string? wizard = null,
        string device = "SAMPLE-01")
    {
        var configurator = await ConnectAsync(culture, device);
        await configurator.SendConfiguration(wizard ?? Wizard);
        return configurator;
    }

    /// <summary>
    /// Starts the app with the culture as its first argument and waits until it connects to the channel.
    /// </summary>
    public static async Task<SampleConfigurator> ConnectAsync(string culture = "ru", string device = "SAMPLE-01")
    {
        var pipe = new NamedPipeServerStream(Channel, PipeDirection.InOut,
            NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        OpenChannels.Add(pipe);
        var lifetime = new ClassicDesktopStyleApplicationLifetime { Args = [culture] };
        var app = new App { ApplicationLifetime = lifetime };
        app.OnFrameworkInitializationCompleted();
        var window = lifetime.MainWindow!;
        window.Show();
        var connected = pipe.WaitForConnectionAsync();
        await WaitUntil(() => connected.IsCompleted);

        var configurator = new SampleConfigurator(device, pipe: pipe, window: window);
        _ = Task.Run(configurator.AnswerRequests);
        return configurator;
    }

    /// <summary>
    /// The wizard as the app loads it from a ConfigureDevice message.
    /// </summary>
    public static WizardRoot LoadWizard(string device, string wizardFile, IDictionary<int, int>? values = null)
    {
        var services = new ServiceCollection();
        services.AddServices();
        var message = new SampleConfigurator(device, values).ConfigureDevice(wizardFile).ToJsonString();
        var model = (ConfigureDeviceMessageModel)services.BuildServiceProvider().GetServices<IInMessageResolver>()
            .First(r => r.IsDataSatisfied(message)).GetMessage(message);
        var root = new WizardRoot();
        root.Load(model, new JsonParser.JsonParser(wizardFile).Parse(), wizardFile.Replace(".json", "") + "_loc.json");
        return root;
    }

    public Task SendConfiguration(string wizard) => Send(ConfigureDevice(wizard));

    private JsonObject ConfigureDevice(string wizard) => new()
    {
        ["MessageType"] = 0,
        ["MessageId"] = Guid.NewGuid(),
        ["DeviceId"] = DeviceId,
        ["DeviceName"] = _device,
        ["UserDeviceName"] = "Стенд 1",
        ["DeviceNumber"] = "3",
        ["DeviceAddress"] = "17",
        ["ConfigurationFilePath"] = wizard,
        ["Parameters"] = new JsonArray(_parameters.Select(p => (JsonNode)ParameterMessage(p!)).ToArray()),
    };

    /// <summary>
    /// DeviceData as the configurator polls it: the status and the periodical parameters, which are
    /// the calibration or manipulation parameters while those run.
    /// </summary>
    public Task SendDeviceData(int status = 0)
    {
        JsonNode[] periodical;
        lock (_periodical)
        {
            periodical = _parameters.Where(p => _periodical.Contains(p!["Uid"]!.ToString()))
                .Select(p => (JsonNode)ParameterMessage(p!)).ToArray();
        }

        return Send(new JsonObject
        {
            ["MessageType"] = 5,
            ["MessageId"] = Guid.NewGuid(),
            ["DeviceId"] = DeviceId,
            ["DeviceName"] = _device,
            ["DeviceStatus"] = status,
            ["ErrorMessage"] = null,
            ["PeriodicalParameters"] = new JsonArray(periodical),
        });
    }

    public Task SendPosition(int left, int top) => Send(new JsonObject
        { ["MessageType"] = 13, ["MessageId"] = Guid.NewGuid(), ["Left"] = left, ["Top"] = top });

    /// <summary>
    /// Sets a device value, as the device changes it.
    /// </summary>
    public void SetDeviceValue(string uid, JsonNode value)
    {
        lock (_values)
        {
            _values[uid] = value;
        }
    }

    public List<JsonNode> Received(int messageType)
    {
        lock (_received)
        {
            return _received.Where(m => m["MessageType"]!.GetValue<int>() == messageType).ToList();
        }
    }

    public string? Uid(JsonNode parameterMessage) =>
        _ids.FirstOrDefault(kv => kv.Value == parameterMessage["Id"]!.GetValue<Guid>()).Key;

    /// <summary>
    /// Waits for the title page the app shows after the configuration and presses the mode button
    /// with the block function.
    /// </summary>
    public async Task SelectMode(string function)
    {
        var previousTab = ViewModel.CurrentTabContent;
        TitlePageWindow? titlePage = null;
        await WaitUntil(() => (titlePage = Window.OwnedWindows.OfType<TitlePageWindow>().FirstOrDefault()) is not null);
        // The window takes the choice once it is loaded (it closes itself with the chosen mode).
        await WaitUntil(() => titlePage!.IsLoaded && ModeButtons(titlePage).Any());
        ModeButtons(titlePage!).First(b => b.ButtonFunction == function).ButtonCommand.Execute(null);
        await WaitUntil(() => !titlePage!.IsVisible && ViewModel.CurrentTabContent is { } tab && tab != previousTab);
    }

    public static List<ModeButtonViewModel> ModeButtons(Window titlePage) =>
        titlePage.GetVisualDescendants().Select(c => c.DataContext).OfType<ModeButtonViewModel>().Distinct().ToList();

    public MainContentButtonViewModel Button(MainContentButtonType type) =>
        ViewModel.Buttons.LeftButtons.Concat(ViewModel.Buttons.RightButtons).First(b => b.ButtonType == type);

    public void Press(MainContentButtonType type) => Button(type).ButtonCommand.Execute(null);

    /// <summary>
    /// View models the window's controls show, e.g. the rows of the current tab.
    /// </summary>
    public List<T> Shown<T>()
    {
        Dispatcher.UIThread.RunJobs();
        return Window.GetVisualDescendants().Where(c => c.IsEffectivelyVisible).Select(c => c.DataContext)
            .OfType<T>().Distinct().ToList();
    }

    public List<TabItemViewModel> Tabs() => Shown<TabItemViewModel>().Where(t => t.IsVisible).OrderBy(t => t.Order).ToList();

    public string SelectedTab => Tabs().Single(t => t.IsSelected).StepName;

    /// <summary>
    /// Runs the UI thread's queued work until the condition holds; fails after the timeout.
    /// </summary>
    public static async Task WaitUntil(Func<bool> condition)
    {
        var end = DateTime.UtcNow + Timeout;
        while (!condition())
        {
            Assert.True(DateTime.UtcNow < end, "timed out");
            Dispatcher.UIThread.RunJobs();
            await Task.Delay(20);
        }
    }

    private JsonObject ParameterMessage(JsonNode parameter)
    {
        var uid = parameter["Uid"]!.ToString();
        var attributes = new JsonArray();
        foreach (var attribute in parameter["Attributes"]!.AsArray())
        {
            var name = attribute!["Name"]!.ToString();
            var elementType = attribute["ElementType"]!.GetValue<int>();
            attributes.Add(new JsonObject
            {
                ["Name"] = name,
                // The configurator tells the attribute's kind by its name.
                ["AttributeType"] = name.StartsWith("мин") ? 1 : name.StartsWith("макс") ? 2 : name.StartsWith("един") ? 3 : 4,
                ["ElementType"] = elementType,
                ["AttributeValueMessage"] = Value(elementType == 4 ? parameter : null, attribute["Value"]!),
            });
        }

        JsonNode value;
        lock (_values)
        {
            value = _values[uid];
        }

        return new JsonObject
        {
            ["Name"] = parameter["Name"]!.ToString(),
            ["ElementType"] = parameter["ElementType"]!.GetValue<int>(),
            ["Id"] = _ids[uid],
            ["ParameterValueMessage"] = Value(parameter, value),
            ["Uid"] = uid,
            ["FullName"] = parameter["Name"]!.ToString(),
            ["Attributes"] = attributes,
        };
    }

    private static JsonObject Value(JsonNode? parameter, JsonNode value)
    {
        var message = new JsonObject { ["TypedValue"] = value.DeepClone() };
        if (parameter?["PossibleValues"] is JsonObject possibleValues)
        {
            message["PossibleValues"] = possibleValues.DeepClone();
        }

        return message;
    }

    private async Task AnswerRequests()
    {
        var length = new byte[4];
        while (true)
        {
            await _pipe.ReadExactlyAsync(length);
            var body = new byte[BinaryPrimitives.ReadInt32LittleEndian(length)];
            await _pipe.ReadExactlyAsync(body);
            var message = JsonNode.Parse(Encoding.UTF8.GetString(body))!;
            lock (_received)
            {
                _received.Add(message);
            }

            var type = message["MessageType"]!.GetValue<int>();
            var requestId = message["MessageId"]!.ToString();
            lock (_periodical)
            {
                // Start/stop of calibration (7/9) and manipulation (10/12) add or remove their
                // parameters to the polled ones.
                var uids = type is 7 or 9 ? CalibrationUids : type is 10 or 12 ? ManipulationUids : [];
                foreach (var uid in uids)
                {
                    if (type is 7 or 10) _periodical.Add(uid);
                    else _periodical.Remove(uid);
                }
            }

            if (type is 2 or 7 or 9)
            {
                var results = new JsonArray();
                foreach (var parameter in message["Parameters"]!.AsArray())
                {
                    if (type != 2 || message["WriteToDevice"]!.GetValue<bool>())
                    {
                        SetDeviceValue(Uid(parameter!)!, parameter!["ParameterValueMessage"]!["TypedValue"]!.DeepClone());
                    }

                    results.Add(new JsonObject
                    {
                        ["ParameterId"] = parameter!["Id"]!.ToString(), ["ParameterName"] = parameter["Name"]!.ToString(),
                        ["Description"] = "Записано", ["ErrorText"] = WriteErrorText, ["IsError"] = WriteErrorText != string.Empty,
                    });
                }

                await Send(new JsonObject
                {
                    ["MessageType"] = 4, ["MessageId"] = Guid.NewGuid(), ["RequestId"] = requestId, ["IsError"] = WriteErrorText != string.Empty,
                    ["ErrorMessage"] = WriteErrorText, ["DeviceId"] = DeviceId, ["DeviceName"] = _device,
                    ["WriteValueResults"] = results,
                });
            }
            else if (type is 1 or 10 or 12)
            {
                await Send(new JsonObject
                {
                    ["MessageType"] = 6, ["MessageId"] = Guid.NewGuid(), ["RequestId"] = requestId, ["IsError"] = false,
                    ["ErrorMessage"] = string.Empty,
                });
            }
        }
    }

    private async Task Send(JsonNode message)
    {
        var body = Encoding.UTF8.GetBytes(message.ToJsonString());
        var length = new byte[4];
        BinaryPrimitives.WriteInt32LittleEndian(length, body.Length);
        await _sendLock.WaitAsync();
        try
        {
            await _pipe.WriteAsync(length);
            await _pipe.WriteAsync(body);
            await _pipe.FlushAsync();
        }
        finally
        {
            _sendLock.Release();
        }
    }
}
