/*
 * Drives the link between the configurator and the app end to end. Each test configures a device
 * in the shared fixture's master service, connects a pipe client as the app or the chart program,
 * and checks the JSON messages that arrive. OpenAppAsync waits for the ConfigureDevice message,
 * the started report and the connected flag before a test goes on. Disposing a session waits for
 * the closed report or the chart's disconnect, so the next test in the serial collection starts
 * with no client attached. Requests are built as raw JSON with fresh MessageIds, and replies are
 * matched through RequestId.
 */
using System.IO.Abstractions;
using System.Text.Json.Nodes;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Services;
using Jalmenex.GraphicsUtility.Messages.Models;
using Xunit;
using static Jalmenex.ConfigurationMaster.Tests.ConfiguratorLinkFixture;

namespace Jalmenex.ConfigurationMaster.Tests;

/// <summary>
/// The configurator's jobs through Jalmenex.ConfigurationMaster's service over the pipe on this machine; the test
/// plays the app's end (and the chart program's end for Jalmenex.GraphicsUtility.Messages).
/// </summary>
[Collection(ConfiguratorLinkCollection.Name)]
public class ConfiguratorLinkTests(ConfiguratorLinkFixture fixture)
{
    // MessageType values on the app's channel; ChartParametersType is Jalmenex.GraphicsUtility.Messages's Parameters message.
    private const int ConfigureDeviceType = 0, OpenChartType = 1, WriteParametersType = 2, CloseApplicationType = 3,
        WriteParametersResultType = 4, DeviceDataType = 5, BaseResponseType = 6, StartCalibrationType = 7,
        StopCalibrationType = 9, StartManipulationType = 10, StopManipulationType = 12, PositionType = 13,
        ChartParametersType = 6;

    [Fact]
    public async Task the_app_gets_the_device_and_its_wizard_file_when_it_connects()
    {
        // The wizard file lands in a folder named after the device, and its full path is what
        // ConfigureDevice is expected to carry.
        var wizardFile = UseProgramData("C1DEV");
        var (device, _) = CreateDevice("C1DEV", (1001, ElementType.Float, 1.5f));

        await using var app = await OpenAppAsync(device);

        var message = app.ConfigureDevice;
        // DeviceId is the Guid that the configurator's Device holds, not the device name.
        Assert.Equal(device.Id, message["DeviceId"]!.GetValue<Guid>());
        Assert.Equal(wizardFile, message["ConfigurationFilePath"]!.GetValue<string>());
        var parameter = message["Parameters"]![0]!;
        Assert.Equal("1001", parameter["Uid"]!.GetValue<string>());
        // The parameter's current value travels as TypedValue; 1.5 is the value given at creation.
        Assert.Equal(1.5f, parameter["ParameterValueMessage"]!["TypedValue"]!.GetValue<float>());
    }

    [Fact]
    public async Task a_write_from_the_app_reaches_the_device_and_is_answered()
    {
        var (device, communication) = CreateDevice("C2DEV", (1001, ElementType.Float, 1f));
        await using var app = await OpenAppAsync(device);
        var request = WriteRequest(WriteParametersType, device, 1001, 2.5f);

        await app.Session.SendAsync(request);

        // Matched by type only; its RequestId must then echo the request's MessageId.
        var result = await app.Session.ReceiveAsync(WriteParametersResultType);
        Assert.Equal(request["MessageId"]!.GetValue<Guid>(), result["RequestId"]!.GetValue<Guid>());
        Assert.False(result["IsError"]!.GetValue<bool>());
        // The write reached the test communication's WriteParameters, which stores the value under
        // the id "1001".
        Assert.Equal(2.5f, communication.DeviceValues["1001"]);
    }

    [Fact]
    public async Task device_status_and_the_device_value_are_sent_while_the_app_is_connected()
    {
        var (device, communication) = CreateDevice("C3DEV", (1001, ElementType.Float, 1f));
        await using var app = await OpenAppAsync(device);

        // The stored value changes without any write, so only a later poll can carry 7 out in
        // DeviceData.
        communication.DeviceValues["1001"] = 7f;

        var data = await app.Session.ReceiveAsync(m => m["MessageType"]!.GetValue<int>() == DeviceDataType
                                                       && m["PeriodicalParameters"]![0]!["ParameterValueMessage"]!["TypedValue"]!.GetValue<float>() == 7f);
        Assert.Equal(0, data["DeviceStatus"]!.GetValue<int>());
        Assert.Equal(device.Id, data["DeviceId"]!.GetValue<Guid>());
    }

    [Fact]
    public async Task calibration_start_writes_and_adds_the_calibration_readings_stop_removes_them()
    {
        // The second parameter has the uid that the calibration readings are expected to carry;
        // DeviceData should list it only between start and stop.
        var (device, communication) = CreateDevice("C4DEV", (1001, ElementType.Float, 1f), (1321216, ElementType.Unsigned, 60UL));
        await using var app = await OpenAppAsync(device);

        var start = WriteRequest(StartCalibrationType, device, 1001, 3f);
        await app.Session.SendAsync(start);
        // StartCalibration is answered with a WriteParametersResult, like a plain write, and its
        // value 3 reaches the device.
        Assert.False((await ReplyTo(app, start, WriteParametersResultType))["IsError"]!.GetValue<bool>());
        Assert.Equal(3f, communication.DeviceValues["1001"]);
        // Skips earlier DeviceData messages until one lists the calibration uid.
        await app.Session.ReceiveAsync(m => IsDeviceDataWith(m, "1321216"));

        var stop = WriteRequest(StopCalibrationType, device, 1001, 4f);
        await app.Session.SendAsync(stop);
        Assert.False((await ReplyTo(app, stop, WriteParametersResultType))["IsError"]!.GetValue<bool>());
        // Messages sent before the stop may still hold the uid and are skipped; the first one
        // without it shows that the readings were removed.
        await app.Session.ReceiveAsync(m => m["MessageType"]!.GetValue<int>() == DeviceDataType && !IsDeviceDataWith(m, "1321216"));
    }

    [Fact]
    public async Task manipulation_start_adds_the_manipulation_readings_stop_removes_them()
    {
        var (device, _) = CreateDevice("C5DEV", (1001, ElementType.Float, 1f), (1404416, ElementType.Unsigned, 40UL));
        await using var app = await OpenAppAsync(device);

        // Manipulation requests carry no parameters and are answered with a BaseResponse, unlike
        // calibration requests.
        var start = Request(StartManipulationType);
        await app.Session.SendAsync(start);
        Assert.False((await ReplyTo(app, start, BaseResponseType))["IsError"]!.GetValue<bool>());
        await app.Session.ReceiveAsync(m => IsDeviceDataWith(m, "1404416"));

        var stop = Request(StopManipulationType);
        await app.Session.SendAsync(stop);
        Assert.False((await ReplyTo(app, stop, BaseResponseType))["IsError"]!.GetValue<bool>());
        await app.Session.ReceiveAsync(m => m["MessageType"]!.GetValue<int>() == DeviceDataType && !IsDeviceDataWith(m, "1404416"));
    }

    [Fact]
    public async Task an_open_chart_request_sends_the_parameters_to_the_chart_program()
    {
        var (device, _) = CreateDevice("C6DEV", (1001, ElementType.Float, 1f), (1002, ElementType.Float, 2f));
        // Index 1 is the second parameter, so the chart must receive only the one asked for and
        // not the whole device.
        var charted = device.AllDeviceParameters[1];
        await using var app = await OpenAppAsync(device);

        var request = Request(OpenChartType);
        // ParameterIds holds the configurator's parameter Guids, not the uids.
        request["ParameterIds"] = new JsonArray(JsonValue.Create(charted.Id));
        await app.Session.SendAsync(request);
        Assert.False((await ReplyTo(app, request, BaseResponseType))["IsError"]!.GetValue<bool>());

        // The chart program is not running: the parameters wait until it connects.
        await using var chart = await ConnectChartAsync();
        // Chart messages carry their kind in ConfigurerMessageType rather than in MessageType.
        var message = await chart.ReceiveAsync(m => m["ConfigurerMessageType"]!.GetValue<int>() == ChartParametersType);
        Assert.Equal(device.Id, message["DeviceMessage"]!["Id"]!.GetValue<Guid>());
        // Single also asserts that exactly one parameter was sent.
        Assert.Equal(charted.Id, message["ParameterMessages"]!.AsArray().Single()!["Id"]!.GetValue<Guid>());
    }

    [Fact]
    public async Task close_and_position_reach_the_app()
    {
        var (device, _) = CreateDevice("C7DEV", (1001, ElementType.Float, 1f));
        await using var app = await OpenAppAsync(device);

        // ReceiveAsync drops the messages it skips, so the position is awaited before the close,
        // in the order they are sent here.
        await fixture.Master.SendMessage(new ConfigurationMasterPositionModel(10, 20, Guid.NewGuid()));
        var close = new CloseApplicationModel(Guid.NewGuid());
        await fixture.Master.SendMessage(close);

        var position = await app.Session.ReceiveAsync(PositionType);
        // Top takes the first constructor argument and Left the second.
        Assert.Equal((10, 20), (position["Top"]!.GetValue<int>(), position["Left"]!.GetValue<int>()));
        Assert.Equal(close.MessageId, (await app.Session.ReceiveAsync(CloseApplicationType))["MessageId"]!.GetValue<Guid>());
    }

    [Fact]
    public async Task the_app_closing_is_reported_and_ends_the_session()
    {
        var (device, _) = CreateDevice("C8DEV", (1001, ElementType.Float, 1f));
        // Not an await using: the test closes the pipe itself and reads the closed report, and
        // AppSession's dispose would wait for a second report.
        var app = await OpenAppAsync(device);
        Assert.True(fixture.Master.IsConnected());

        await app.Session.DisposeAsync();

        // The report raised when the app's pipe closes has to arrive within ten seconds.
        Assert.True(await Within(fixture.Closed.Reader.ReadAsync().AsTask()));
        Assert.False(fixture.Master.IsConnected());
    }

    [Fact]
    public void a_device_has_a_configuration_when_its_wizard_folder_exists()
    {
        UseProgramData("C9DEV");
        var versioning = new ConfigurationMasterVersioningService(new FileSystem());

        // Only a device with a wizard folder counts; OTHER has none under the program-data path
        // set above.
        Assert.True(versioning.IsConfigurationMasterSupported(CreateDevice("C9DEV").Device));
        Assert.False(versioning.IsConfigurationMasterSupported(CreateDevice("OTHER").Device));
    }

    [Fact]
    public async Task the_chart_messages_reach_the_chart_program()
    {
        var (device, _) = CreateDevice("C10DEV", (1001, ElementType.Float, 1f));
        // Connecting first means the chart is already marked connected when the models are sent.
        await using var chart = await ConnectChartAsync();
        GraphicsCommunicationModelBase[] models =
        [
            new UpdateDeviceModel(device),
            new RemoveDevicesModel([device.Id]),
            new ChangeWindowSizeModel(800, 600, 10, 20, 0, false),
            new PositionModel(10, 20),
            new CloseChartModel(true),
            new UpdateDeviceConnectionModel(device),
        ];

        // All the models are sent before any is read. Because each ReceiveAsync discards the
        // messages it skips, the checks below rely on the messages arriving in this order.
        foreach (var model in models)
        {
            await fixture.Chart.SendMessage(model);
        }

        foreach (var model in models)
        {
            await chart.ReceiveAsync(m => m["ConfigurerMessageType"]!.GetValue<int>() == (int)model.ConfigurerMessageType);
        }
    }

    /// <summary>
    /// Configures the device, connects as the app and takes the ConfigureDevice message; disposing
    /// disconnects and waits until Jalmenex.ConfigurationMaster has reported the app closed, so the next test starts clean.
    /// </summary>
    private async Task<AppSession> OpenAppAsync(Device device)
    {
        // Configured first, so the service has a device to describe when the app connects.
        await fixture.Master.ConfigureDeviceAsync(new ConfigureDeviceModel(device, Guid.NewGuid()));
        var session = await PipeEnd.ConnectAsync(AppChannel);
        try
        {
            var configureDevice = await session.ReceiveAsync(ConfigureDeviceType);
            // Jalmenex.ConfigurationMaster reports the app started, then marks it connected.
            await Within(fixture.Started.Reader.ReadAsync().AsTask());
            // Polls IsConnected every 20 ms; Within fails the setup after ten seconds.
            await Within(Task.Run(async () =>
            {
                while (!fixture.Master.IsConnected()) await Task.Delay(20);
                return true;
            }));
            return new AppSession(session, configureDevice, fixture);
        }
        catch
        {
            // On any failure the pipe is closed before rethrowing, so a half-opened client does
            // not stay attached for the next test.
            await session.DisposeAsync();
            throw;
        }
    }

    /// <summary>
    /// Connects as the chart program; the connection ends when Jalmenex.GraphicsUtility.Messages has marked it gone.
    /// </summary>
    private async Task<ChartSession> ConnectChartAsync()
    {
        var session = await PipeEnd.ConnectAsync(ChartChannel);
        await Within(Task.Run(async () =>
        {
            while (!fixture.Chart.IsConnected()) await Task.Delay(20);
            return true;
        }));
        return new ChartSession(session, fixture);
    }

    /// <summary>
    /// Checks both the reply type and RequestId, so replies to other requests and DeviceData are
    /// skipped.
    /// </summary>
    private static async Task<JsonNode> ReplyTo(AppSession app, JsonNode request, int replyType)
        => await app.Session.ReceiveAsync(m => m["MessageType"]!.GetValue<int>() == replyType
                                               && m["RequestId"]!.GetValue<Guid>() == request["MessageId"]!.GetValue<Guid>());

    /// <summary>
    /// True only for DeviceData whose periodic list holds the uid. The stop checks pair its
    /// negation with a type test, so that other kinds of message are not taken as a removal.
    /// </summary>
    private static bool IsDeviceDataWith(JsonNode message, string uid)
        => message["MessageType"]!.GetValue<int>() == DeviceDataType
           && message["PeriodicalParameters"]!.AsArray().Any(p => p!["Uid"]!.GetValue<string>() == uid);

    private static JsonObject Request(int messageType) => new()
    {
        ["MessageType"] = messageType,
        ["MessageId"] = Guid.NewGuid(),
    };

    /// <summary>
    /// A WriteParameters-shaped request as the app sends it, setting one Float parameter.
    /// </summary>
    private static JsonObject WriteRequest(int messageType, Device device, int uid, float value)
    {
        // Finds the parameter by communication id, which CreateDevice sets to the uid as text;
        // Single throws when none or several match.
        var parameter = device.AllDeviceParameters.Single(p => Equals(p.CommunicationParameters.Id, uid.ToString()));
        var request = Request(messageType);
        request["DeviceId"] = device.Id;
        request["WriteToDevice"] = true;
        // The message names the parameter by its Guid Id and its type; the uid is not sent.
        request["Parameters"] = new JsonArray(new JsonObject
        {
            ["Name"] = parameter.Name,
            ["ElementType"] = (int)parameter.ParameterType,
            ["Id"] = parameter.Id,
            ["ParameterValueMessage"] = new JsonObject { ["TypedValue"] = value },
        });
        return request;
    }

    private sealed class AppSession(PipeEnd session, JsonNode configureDevice, ConfiguratorLinkFixture fixture) : IAsyncDisposable
    {
        public PipeEnd Session { get; } = session;

        public JsonNode ConfigureDevice { get; } = configureDevice;

        public async ValueTask DisposeAsync()
        {
            await Session.DisposeAsync();
            // Reads the closed report here, so that a later test does not consume it.
            await Within(fixture.Closed.Reader.ReadAsync().AsTask());
        }
    }

    private sealed class ChartSession(PipeEnd session, ConfiguratorLinkFixture fixture) : IAsyncDisposable
    {
        public Task<JsonNode> ReceiveAsync(Func<JsonNode, bool> match) => session.ReceiveAsync(match);

        public async ValueTask DisposeAsync()
        {
            await session.DisposeAsync();
            // Polls until the chart service sees the disconnect, the chart's counterpart to the
            // closed report.
            await Within(Task.Run(async () =>
            {
                while (fixture.Chart.IsConnected()) await Task.Delay(20);
                return true;
            }));
        }
    }
}
