using System.Buffers.Binary;
using System.IO.Pipes;
using System.Text;
using System.Text.Json.Nodes;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Avalonia.VisualTree;
using ConfigurationMaster.App.ViewModels;
using Xunit;

namespace ConfigurationMaster.App.Tests;

/// <summary>
/// The app started as the configurator starts it: App joins the services and opens the main window,
/// whose view model connects to the configurator's channel. The test plays the configurator's end.
/// </summary>
public class AppStartTests
{
    private const string Channel = "fenleLixConfigurationMaster";
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

    // The app exits when its channel closes, so the test ends of the channel stay open until the
    // test process ends.
    private static readonly List<NamedPipeServerStream> OpenChannels = [];

    [AvaloniaFact]
    public async Task A1_StartsAndWaitsForConfigurator()
    {
        var server = OpenChannel();
        var window = StartApp();
        var connected = server.WaitForConnectionAsync();

        // The app's pipe client connects to the configurator's channel.
        await WaitUntil(() => connected.IsCompleted);

        var viewModel = Assert.IsType<MainWindowViewModel>(window.DataContext);
        Assert.True(window.IsVisible);
        Assert.Equal(1, window.Opacity);
        Assert.False(viewModel.DeviceViewModel.IsDeviceSelected);
        Assert.Contains(window.GetVisualDescendants().OfType<Label>(),
            l => Equals(l.Content, "Устройство не выбрано") && l.IsEffectivelyVisible);
    }

    [AvaloniaFact]
    public async Task A2_ShowsDeviceFromConfiguration()
    {
        var server = OpenChannel();
        var window = StartApp();
        var connected = server.WaitForConnectionAsync();
        await WaitUntil(() => connected.IsCompleted);

        var wizardFile = Path.Combine(AppContext.BaseDirectory, "TestData", "TESTDEV", "TESTDEV.json");
        await Send(server, ConfigureDevice(wizardFile));

        var viewModel = Assert.IsType<MainWindowViewModel>(window.DataContext);
        await WaitUntil(() => viewModel.DeviceViewModel.IsDeviceSelected);
        Assert.Equal(string.Empty, viewModel.ErrorMessageViewModel.ErrorText);
        Assert.Equal("Стенд 1 (TESTDEV)", viewModel.DeviceViewModel.Name);
        Assert.Equal("17", viewModel.DeviceViewModel.Address);
        Assert.Contains(window.GetVisualDescendants().OfType<Label>(), l => Equals(l.Content, "Стенд 1 (TESTDEV)"));
    }

    private static Window StartApp()
    {
        // The session's application is set up already, so a fresh App takes the desktop lifetime
        // the configurator's start gives it (first argument: the language).
        var lifetime = new ClassicDesktopStyleApplicationLifetime { Args = ["ru"] };
        var app = new App { ApplicationLifetime = lifetime };
        app.OnFrameworkInitializationCompleted();
        var window = lifetime.MainWindow!;
        window.Show();
        return window;
    }

    private static NamedPipeServerStream OpenChannel()
    {
        var server = new NamedPipeServerStream(Channel, PipeDirection.InOut,
            NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        OpenChannels.Add(server);
        return server;
    }

    private static async Task Send(Stream pipe, string message)
    {
        var body = Encoding.UTF8.GetBytes(message);
        var length = new byte[4];
        BinaryPrimitives.WriteInt32LittleEndian(length, body.Length);
        await pipe.WriteAsync(length);
        await pipe.WriteAsync(body);
        await pipe.FlushAsync();
    }

    private static string ConfigureDevice(string wizardFile) => new JsonObject
    {
        ["MessageType"] = 0,
        ["MessageId"] = Guid.NewGuid(),
        ["DeviceId"] = Guid.NewGuid(),
        ["DeviceName"] = "TESTDEV",
        ["UserDeviceName"] = "Стенд 1",
        ["DeviceNumber"] = "3",
        ["DeviceAddress"] = "17",
        ["ConfigurationFilePath"] = wizardFile,
        ["Parameters"] = new JsonArray(new JsonObject
        {
            ["Name"] = "P1",
            ["ElementType"] = 8,
            ["Id"] = Guid.NewGuid(),
            ["Uid"] = "1001",
            ["FullName"] = "P1",
            ["ParameterValueMessage"] = new JsonObject { ["TypedValue"] = "abc" },
            ["Attributes"] = new JsonArray(),
        }),
    }.ToJsonString();

    /// <summary>
    /// Runs the UI thread's queued work until the condition holds; fails after the timeout.
    /// </summary>
    private static async Task WaitUntil(Func<bool> condition)
    {
        var end = DateTime.UtcNow + Timeout;
        while (!condition())
        {
            Assert.True(DateTime.UtcNow < end, "timed out");
            Dispatcher.UIThread.RunJobs();
            await Task.Delay(20);
        }
    }
}
