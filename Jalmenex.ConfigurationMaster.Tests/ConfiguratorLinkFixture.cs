using System.IO.Pipes;
using System.Text.Json.Nodes;
using System.Threading.Channels;
using CommonFileConfigurationCommunication.Communications;
using CommonFileConfigurationCommunication.Communications.JalmenexConverters;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Options;
using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.ConfigurationMaster.Services;
using Jalmenex.GraphicsUtility.Messages.Services;
using Jalmenex.NamedPipe;
using OwenioNet.Types;
using Xunit;
using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;

namespace Jalmenex.ConfigurationMaster.Tests;

/// <summary>
/// The two channels have fixed names and a pipe server stays open for the life of the process, so
/// the tests that use them share one Jalmenex.ConfigurationMaster service and one Jalmenex.GraphicsUtility.Messages chart service and run alone.
/// </summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public class ConfiguratorLinkCollection : ICollectionFixture<ConfiguratorLinkFixture>
{
    public const string Name = "Configurator link";
}

/// <summary>
/// Jalmenex.ConfigurationMaster's service as the configurator joins it: one pipe library for both channels, Jalmenex.GraphicsUtility.Messages's chart
/// service, Start() on both. The app's executable is not found here, so nothing is launched; the
/// tests play the app's and the chart's ends.
/// </summary>
public class ConfiguratorLinkFixture : IDisposable
{
    public const string AppChannel = "fenleLixConfigurationMaster";
    public const string ChartChannel = "fenleLix";

    private readonly DirectoryInfo _runDir = Directory.CreateTempSubdirectory("configurator-link");

    public ConfiguratorLinkFixture()
    {
        // On Linux a pipe is a socket file in the temp folder: a folder of its own makes the
        // channel names unique to this test run (and holds the program-data folders below).
        if (!OperatingSystem.IsWindows())
        {
            Environment.SetEnvironmentVariable("TMPDIR", _runDir.FullName);
        }

        var namedPipeMessagingService = new NamedPipeMessagingService();
        Chart = new GraphicsUtilityCommunicationService(namedPipeMessagingService);
        Master = new ConfigurationMasterCommunicationService(
            namedPipeMessagingService,
            (_, _) => Started.Writer.TryWrite(true),
            (_, _) => Closed.Writer.TryWrite(true),
            (_, _) => { },
            Chart);
        Chart.Start();
        Master.Start();
    }

    public ConfigurationMasterCommunicationService Master { get; }

    public GraphicsUtilityCommunicationService Chart { get; }

    public Channel<bool> Started { get; } = Channel.CreateUnbounded<bool>();

    public Channel<bool> Closed { get; } = Channel.CreateUnbounded<bool>();

    public void Dispose() => _runDir.Delete(true);

    /// <summary>
    /// A program-data folder of this run that holds a wizard file for the device name.
    /// </summary>
    public static string UseProgramData(string deviceName)
    {
        var programData = Directory.CreateTempSubdirectory("programdata").FullName;
        var versionDir = Path.Combine(programData, "ConfigurationMaster", "Configurations", "JalmenexConfigurations", "Group", deviceName, "1.0");
        Directory.CreateDirectory(versionDir);
        var wizardFile = Path.Combine(versionDir, deviceName + ".json");
        File.WriteAllText(wizardFile, "{}");
        Environment.SetEnvironmentVariable("Jalmenex_ProgramDataPath", programData);
        return wizardFile;
    }

    /// <summary>
    /// A device described by a file, as the configurator holds one: a Jalmenex-protocol device
    /// (so Jalmenex.GraphicsUtility.Messages can describe it to the chart program) whose parameters carry their uid as
    /// communication id and as AdditionalIdOption.
    /// </summary>
    public static (Device Device, LinkTestDeviceCommunication Communication) CreateDevice(string name, params (int Uid, ElementType Type, object Value)[] parameters)
    {
        var communication = new LinkTestDeviceCommunication();
        var root = new ParameterCatalogue(name);
        foreach (var (uid, type, value) in parameters)
        {
            var parameter = new Parameter("P" + uid, type, value, new JalmenexParameterCommunication(uid.ToString(), 0, null, new FloatConverter(4, false)));
            parameter.Options.Add(new AdditionalIdOption(uid));
            root.Parameters.Add(parameter);
            communication.DeviceValues[uid.ToString()] = value;
        }

        return (new Device(root, communication, name), communication);
    }

    public static async Task<T> Within<T>(Task<T> task, int seconds = 10)
        => await task.WaitAsync(TimeSpan.FromSeconds(seconds));
}

/// <summary>
/// The far end of a channel, as the app or the chart program holds it: a pipe client that reads
/// framed JSON messages.
/// </summary>
public sealed class PipeEnd : IAsyncDisposable
{
    private readonly NamedPipeClientStream _pipe;
    private readonly Channel<JsonNode> _messages = Channel.CreateUnbounded<JsonNode>();

    private PipeEnd(string channel)
    {
        _pipe = new NamedPipeClientStream(".", channel, PipeDirection.InOut, PipeOptions.Asynchronous);
    }

    public static async Task<PipeEnd> ConnectAsync(string channel)
    {
        var end = new PipeEnd(channel);
        await end._pipe.ConnectAsync(5000);
        _ = Task.Run(end.ReadAsync);
        return end;
    }

    /// <summary>
    /// The next message that matches, skipping the others (such as periodic DeviceData).
    /// </summary>
    public async Task<JsonNode> ReceiveAsync(Func<JsonNode, bool> match, int seconds = 10)
    {
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(seconds));
        while (true)
        {
            var message = await _messages.Reader.ReadAsync(timeout.Token);
            if (match(message))
            {
                return message;
            }
        }
    }

    public Task<JsonNode> ReceiveAsync(int messageType, int seconds = 10)
        => ReceiveAsync(m => m["MessageType"]?.GetValue<int>() == messageType, seconds);

    public Task SendAsync(JsonNode message) => MessageFraming.WriteAsync(_pipe, message.ToJsonString());

    public async ValueTask DisposeAsync() => await _pipe.DisposeAsync();

    private async Task ReadAsync()
    {
        try
        {
            while (await MessageFraming.ReadAsync(_pipe) is { } message)
            {
                _messages.Writer.TryWrite(JsonNode.Parse(message)!);
            }
        }
        catch (Exception)
        {
            // The pipe was closed by this end.
        }
    }
}

/// <summary>
/// The device's values live in <see cref="DeviceValues"/> by communication id.
/// </summary>
public class LinkTestDeviceCommunication() : DeviceJalmenexCommunication(1, AddressLengthType.Bits8)
{
    public Dictionary<object, object> DeviceValues { get; } = new();

    public override string Address => "127.0.0.1";

    public override string ProtocolName => FenleLix.Brand.Properties.Resources.FileConfigurationProtocolName;

    public override string Version => "1.0";

    public override ICommunicationSettings GetCommunicationSettings() => new TcpCommunicationSettings(Address, "0");

    public override Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters)
    {
        var list = parameters.ToList();
        list.ForEach(p => p.Value = DeviceValues[p.CommunicationParameters.Id]);
        return Task.FromResult(new ReadWriteResult(list, string.Empty));
    }

    public override Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters)
    {
        var list = parameters.ToList();
        list.ForEach(p => DeviceValues[p.CommunicationParameters.Id] = p.Value);
        return Task.FromResult(new ReadWriteResult(list, string.Empty));
    }

    public override Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters)
        => Task.FromResult(parameters.ToDictionary(p => p, p => DeviceValues[p.CommunicationParameters.Id]));

    public override Task<ReadWriteResult> UpdateAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes) => throw new NotSupportedException();

    public override Task<ReadWriteResult> WriteAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes) => throw new NotSupportedException();

    public override Task<Dictionary<Attribute, object>> ReadAttributesValues(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes) => throw new NotSupportedException();

    public override T GetService<T>() where T : class => null;
}
