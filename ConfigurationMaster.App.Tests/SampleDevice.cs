using System.Buffers.Binary;
using System.IO.Pipes;
using System.Text;
using System.Text.Json.Nodes;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.ViewModels;
using ConfigurationMaster.App.ViewModels.TitlePage;
using ConfigurationMaster.App.Views;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.In;
using ConfigurationMaster.Model;
using ConfigurationMaster.Model.Communication;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace ConfigurationMaster.App.Tests;

/// <summary>
/// The checkout's sample wizard configurations and device descriptions, and the configurator's part
/// in starting the app for one of them.
/// </summary>
internal static class SampleDevice
{
    private const string Channel = "fenleLixConfigurationMaster";
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

    // The app exits when its channel closes, so the channels stay open until the test process ends.
    private static readonly List<NamedPipeServerStream> OpenChannels = [];

    private static readonly string Root = FindRoot();

    internal static string Wizard(string relativePath) =>
        Path.Combine(Root, "ProgramData", "ConfigurationMaster", "Configurations", "JalmenexConfigurations", relativePath);

    internal static string Description(string deviceName) =>
        Path.Combine(Root, "stubs", "ConfiguratorHost", "Devices", deviceName + ".json");

    /// <summary>
    /// The ConfigureDevice message for a device description; values of the given UIDs are replaced.
    /// </summary>
    internal static string ConfigureDevice(string deviceName, string wizardFile, IDictionary<int, int>? values = null)
    {
        var description = JsonNode.Parse(File.ReadAllText(Description(deviceName)))!;
        var parameters = new JsonArray();
        foreach (var p in description["Parameters"]!.AsArray())
        {
            var uid = p!["Uid"]!.GetValue<int>();
            var elementType = p["ElementType"]!.GetValue<int>();
            var value = values != null && values.TryGetValue(uid, out var v) ? v : p["Value"]!.GetValue<int>();
            var attributes = new JsonArray();
            foreach (var a in p["Attributes"]?.AsArray() ?? [])
            {
                attributes.Add(new JsonObject
                {
                    ["Name"] = a!["Name"]!.GetValue<string>(),
                    ["AttributeType"] = AttributeType(a["Name"]!.GetValue<string>()),
                    ["ElementType"] = a["ElementType"]!.GetValue<int>(),
                    ["AttributeValueMessage"] = Value(a["ElementType"]!.GetValue<int>(), a["Value"]!.GetValue<int>(), p["PossibleValues"]),
                });
            }

            parameters.Add(new JsonObject
            {
                ["Name"] = p["Name"]!.GetValue<string>(),
                ["ElementType"] = elementType,
                ["Id"] = Guid.NewGuid(),
                ["Uid"] = uid.ToString(),
                ["FullName"] = p["Name"]!.GetValue<string>(),
                ["ParameterValueMessage"] = Value(elementType, value, p["PossibleValues"]),
                ["Attributes"] = attributes,
            });
        }

        return new JsonObject
        {
            ["MessageType"] = 0,
            ["MessageId"] = Guid.NewGuid(),
            ["DeviceId"] = Guid.NewGuid(),
            ["DeviceName"] = deviceName,
            ["UserDeviceName"] = "Стенд",
            ["DeviceNumber"] = "1",
            ["DeviceAddress"] = "16",
            ["ConfigurationFilePath"] = wizardFile,
            ["Parameters"] = parameters,
        }.ToJsonString();
    }

    /// <summary>
    /// The wizard as the app loads it from a ConfigureDevice message.
    /// </summary>
    internal static WizardRoot LoadWizard(string deviceName, string wizardFile, IDictionary<int, int>? values = null)
    {
        var services = new ServiceCollection();
        services.AddServices();
        var provider = services.BuildServiceProvider();
        var message = ConfigureDevice(deviceName, wizardFile, values);
        var model = (ConfigureDeviceMessageModel)provider.GetServices<IInMessageResolver>()
            .First(r => r.IsDataSatisfied(message)).GetMessage(message);
        var root = new WizardRoot();
        root.Load(model, new JsonParser.JsonParser(wizardFile).Parse(), wizardFile.Replace(".json", "") + "_loc.json");
        return root;
    }

    /// <summary>
    /// Starts the app as the configurator does, sends it the device and picks the wizard's mode.
    /// </summary>
    internal static async Task<(Window Window, MainWindowViewModel ViewModel)> StartWizard(string deviceName,
        string wizardFile, string mode, IDictionary<int, int>? values = null)
    {
        var server = new NamedPipeServerStream(Channel, PipeDirection.InOut,
            NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        OpenChannels.Add(server);
        var lifetime = new ClassicDesktopStyleApplicationLifetime { Args = ["ru"] };
        var app = new App { ApplicationLifetime = lifetime };
        app.OnFrameworkInitializationCompleted();
        var window = lifetime.MainWindow!;
        window.Show();
        var connected = server.WaitForConnectionAsync();
        await WaitUntil(() => connected.IsCompleted);

        var body = Encoding.UTF8.GetBytes(ConfigureDevice(deviceName, wizardFile, values));
        var length = new byte[4];
        BinaryPrimitives.WriteInt32LittleEndian(length, body.Length);
        await server.WriteAsync(length);
        await server.WriteAsync(body);
        await server.FlushAsync();

        await WaitUntil(() => window.OwnedWindows.OfType<TitlePageWindow>().Any());
        var titlePage = (TitlePageViewModel)window.OwnedWindows.OfType<TitlePageWindow>().First().DataContext!;
        titlePage.SelectModeCommand.Execute(mode).Subscribe();
        var viewModel = (MainWindowViewModel)window.DataContext!;
        await WaitUntil(() => viewModel.CurrentTabContent != null);
        return (window, viewModel);
    }

    /// <summary>
    /// Runs the UI thread's queued work until the condition holds; fails after the timeout.
    /// </summary>
    internal static async Task WaitUntil(Func<bool> condition)
    {
        var end = DateTime.UtcNow + Timeout;
        while (!condition())
        {
            Assert.True(DateTime.UtcNow < end, "timed out");
            Dispatcher.UIThread.RunJobs();
            await Task.Delay(20);
        }
    }

    private static JsonObject Value(int elementType, int value, JsonNode? possibleValues) => elementType == 4
        ? new JsonObject { ["PossibleValues"] = possibleValues?.DeepClone(), ["TypedValue"] = value }
        : new JsonObject { ["TypedValue"] = value };

    private static int AttributeType(string name) => name switch
    {
        "минимальное значение" => 1,
        "максимальное значение" => 2,
        "значение по умолчанию" => 4,
        _ => 0
    };

    private static string FindRoot()
    {
        var directory = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(directory.FullName, "ProgramData", "ConfigurationMaster")))
            directory = directory.Parent ?? throw new DirectoryNotFoundException("ProgramData");
        return directory.FullName;
    }
}
