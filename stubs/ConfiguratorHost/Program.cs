/*
 * Stand-in for the configurator program, which is not part of this repository. It does the host's
 * part of the link to ConfigurationMaster.App and no more: builds the device from a description
 * file (argument, default Devices/SAMPLE-01.json) over the in-memory device, opens 010's channel
 * and 003's chart channel, asks 010 to configure the device (which starts the app), logs the
 * started, closed and error events, and reads commands from standard input for what a configurator
 * user or the device does. Paths in this program's settings (ConfiguratorHost.dll.config) are
 * relative to its folder.
 */
using System.Configuration;
using System.Globalization;
using ConfiguratorHost;
using Configurer.CommonObjects.ValueTypes;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Services;
using Jalmenex.GraphicsUtility.Messages.Models;
using Jalmenex.GraphicsUtility.Messages.Services;
using Jalmenex.NamedPipe;

const string Help = """
    Commands:
      set <uid> <value>          the device changes a value (enum: the number of a possible value)
      position <left> <top>      send the app its window position
      close                      ask the app to close
      chart-open                 start the chart program with all the device's parameters (Parameters)
      chart-update               chart: the device's name changed (UpdateDevice)
      chart-remove               chart: remove the device (RemoveDevices)
      chart-size <width> <height> <top> <left> <state> [exit-full-screen]   chart: window size (WindowSize)
      chart-position <left> <top>   chart: window position (Position)
      chart-close [confirm]      chart: close (CloseChart)
      chart-connection           chart: the device's connection changed (UpdateDeviceConnection)
      quit
    """;

var descriptionPath = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "Devices", "SAMPLE-01.json"));

// Jalmenex.Configuration reads the environment before the settings; a relative program-data path
// in the settings is made absolute here, so the app is sent a full configuration file path.
var programDataPath = ConfigurationManager.AppSettings["ProgramDataPath"];
if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("Jalmenex_ProgramDataPath")) && !string.IsNullOrEmpty(programDataPath))
{
    Environment.SetEnvironmentVariable("Jalmenex_ProgramDataPath", Path.GetFullPath(programDataPath, AppContext.BaseDirectory));
}

var device = DeviceDescription.Load(descriptionPath);
var deviceCommunication = (MemoryDeviceCommunication)device.DeviceCommunication;
Console.WriteLine($"Device {device.DeviceName} {deviceCommunication.Version} ({deviceCommunication.ProtocolName}), {device.AllDeviceParameters.Count} parameters, from {descriptionPath}");

var namedPipeMessagingService = new NamedPipeMessagingService();
var chart = new GraphicsUtilityCommunicationService(namedPipeMessagingService);
var closed = new TaskCompletionSource();
var master = new ConfigurationMasterCommunicationService(
    namedPipeMessagingService,
    (_, _) => Console.WriteLine("[host] ConfigurationMaster started"),
    (_, _) =>
    {
        Console.WriteLine("[host] ConfigurationMaster closed");
        closed.TrySetResult();
    },
    (_, e) => Console.WriteLine($"[host] ConfigurationMaster error: {e.ErrorText} {e.ErrorDescription}"),
    chart);

chart.Start();
master.Start();
// A configurator offers the app only where Jalmenex.ConfigurationMaster enables it (Windows 10 or 11); this stand-in
// starts it regardless.
Console.WriteLine($"[host] enabled by 010's settings and OS check: {master.IsEnabled()}");
var versioning = new ConfigurationMasterVersioningService(new System.IO.Abstractions.FileSystem());
Console.WriteLine($"[host] wizard file: {versioning.GetFilePath(device) ?? "none, the device has no configuration"}");
await master.ConfigureDeviceAsync(new ConfigureDeviceModel(device, Guid.NewGuid()));
Console.WriteLine(Help);

while (Console.ReadLine() is { } line)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }

    try
    {
        switch (words[0])
        {
            case "set":
                SetDeviceValue(words[1], string.Join(' ', words.Skip(2)));
                break;
            case "position":
                await master.SendMessage(new ConfigurationMasterPositionModel(Int(words[2]), Int(words[1]), Guid.NewGuid()));
                break;
            case "close":
                await master.SendMessage(new CloseApplicationModel(Guid.NewGuid()));
                break;
            case "chart-open":
                Console.WriteLine($"[host] chart program started: {chart.OpenChart(new AddParametersModel(device, device.AllDeviceParameters.ToList()))}");
                break;
            case "chart-update":
                await chart.SendMessage(new UpdateDeviceModel(device));
                break;
            case "chart-remove":
                await chart.SendMessage(new RemoveDevicesModel(new HashSet<Guid> { device.Id }));
                break;
            case "chart-size":
                await chart.SendMessage(new ChangeWindowSizeModel(Int(words[1]), Int(words[2]), Int(words[3]), Int(words[4]), Int(words[5]), words.Length > 6 && bool.Parse(words[6])));
                break;
            case "chart-position":
                await chart.SendMessage(new PositionModel(Int(words[2]), Int(words[1])));
                break;
            case "chart-close":
                await chart.SendMessage(new CloseChartModel(words.Length > 1 && words[1] == "confirm"));
                break;
            case "chart-connection":
                await chart.SendMessage(new UpdateDeviceConnectionModel(device));
                break;
            case "quit":
                return;
            default:
                Console.WriteLine(Help);
                break;
        }
    }
    catch (Exception ex)
    {
        Console.WriteLine($"[host] {line}: {ex.GetType().Name}: {ex.Message}");
    }
}

// Standard input closed: stay until the app has gone.
await closed.Task;

void SetDeviceValue(string uid, string text)
{
    var parameter = device.AllDeviceParameters.First(p => p.CommunicationParameters.Id.ToString() == uid);
    var id = parameter.CommunicationParameters.Id;
    var possibleValues = (parameter.Value as EnumValue)?.ElementPossibleValues ?? new List<Configurer.CommonObjects.ValueTypes.Enum>();
    deviceCommunication.SetDeviceValue(id, DeviceDescription.ParseValue(parameter.ParameterType, text, possibleValues));
    Console.WriteLine($"[device] {uid} {parameter.Name} = {deviceCommunication.GetDeviceValue(id)}");
}

static int Int(string text) => int.Parse(text, CultureInfo.InvariantCulture);
