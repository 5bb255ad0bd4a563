/*
 * Checks the JSON that GraphicsUtilityMessagingService produces for the chart. It covers parameter
 * lists for an Mx device over TCP and a Modbus device on a serial line, device renames and
 * removals, and the refusal of a parameter whose communication no resolver handles. Each test
 * builds a Device from a small local communication class, turns a model into text, parses it with
 * System.Text.Json and reads the numeric message type, protocol and connection codes and the
 * per-parameter converter data. The local classes supply only address and settings; their read and
 * write members throw, so building a message must never read or write the device.
 */
using System.IO.Ports;
using System.Text.Json;
using CommonFileConfigurationCommunication.Communications;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Converters;
using CommonMxCommunication.DeviceStructs;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using Configurer.CommonObjects.ValueTypes;
using Jalmenex.Common.ModbusConfigurations.Communications;
using Jalmenex.GraphicsUtility.Messages.Exceptions;
using Jalmenex.GraphicsUtility.Messages.Models;
using Jalmenex.GraphicsUtility.Messages.Services;
using Xunit;
using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;
using ModbusConverters = Jalmenex.Common.ModbusConfigurations.Converters;
using ValueEnum = Configurer.CommonObjects.ValueTypes.Enum;

namespace Jalmenex.ConfigurationMaster.Tests;

public class GraphicsUtilityMessagesTests
{
    private readonly GraphicsUtilityMessagingService _messaging = new();

    [Fact]
    public void ChartGetsAnMxDeviceOverTcpWithItsParameters()
    {
        // Two possible values with "On" (1) selected; the message is expected to carry "On" as the
        // default and both titles as strings.
        var enumValue = new EnumValue(new List<ValueEnum> { new(0, "Off"), new(1, "On") }, new ValueEnum(1, "On"), 1);
        // Register 0x100 is expected back as ModbusRegistry 256, and the length 4 as DataLength 4
        // and WordsLength 2.
        var temperature = new Parameter("T", ElementType.Float, 21.5f,
            new ParameterCommunication(0, 1321216, 0x100, 4, ValueTypes.Float, new FloatModbusConveter()));
        var mode = new Parameter("Mode", ElementType.S_Enum, enumValue,
            new ParameterCommunication(1, 1321472, 0x102, 10, ValueTypes.Enum, new EnumConverter(2, null, 0, 1)));
        // Float with an error-code converter mapping -1 to "Sensor break"; the message must keep
        // that map under the text key "-1".
        var level = new Parameter("Level", ElementType.Float, 1f, new ParameterCommunication(2, 1404416, 0x104, 4, ValueTypes.Float,
            new DecimalWithErrorCodeConveter<FloatModbusConveter>(new FloatModbusConveter(), 4, new() { [-1] = "Sensor break" })));
        // A null catalogue shows that the message is built from the device's identity and
        // communication alone, without its parameter tree.
        var device = new Device(null, new TcpMxCommunication(5, "127.0.0.1", "502"), "MX210");

        var json = JsonDocument.Parse(_messaging.GetMessageToGraphics(new AddParametersModel(device, [temperature, mode, level]))).RootElement;

        // Type 6 marks an add-parameters message; protocol 3 and connection type 1 are the codes
        // expected for this Mx device over TCP.
        Assert.Equal(6, json.GetProperty("ConfigurerMessageType").GetInt32());
        var deviceMessage = json.GetProperty("DeviceMessage");
        Assert.Equal(3, deviceMessage.GetProperty("CommunicationProtocol").GetInt32());
        Assert.Equal(5, deviceMessage.GetProperty("ModbusAddress").GetInt32());
        Assert.Equal(1, deviceMessage.GetProperty("DeviceConnection").GetProperty("ConnectionType").GetInt32());
        // The port is given as the string "502" and must come out as the number 502.
        Assert.Equal(502, deviceMessage.GetProperty("DeviceConnection").GetProperty("Port").GetInt32());
        var parameters = json.GetProperty("ParameterMessages").EnumerateArray().ToList();
        Assert.Equal(256, parameters[0].GetProperty("ModbusRegistry").GetInt32());
        Assert.Equal(2, parameters[0].GetProperty("WordsLength").GetInt32());
        Assert.Equal("Float 32", parameters[0].GetProperty("AutodetectConverterData").GetProperty("ValueType").GetString());
        Assert.Equal(4, parameters[0].GetProperty("AutodetectConverterData").GetProperty("DataLength").GetInt32());
        // An enumeration's length is in bits, its default value is the selected title, and with
        // no strings of its own the converter data lists the possible values' titles.
        Assert.Equal(1, parameters[1].GetProperty("WordsLength").GetInt32());
        Assert.Equal("On", parameters[1].GetProperty("DefaultValue").GetString());
        Assert.Equal(["Off", "On"], parameters[1].GetProperty("AutodetectConverterData").GetProperty("Strings").EnumerateArray().Select(s => s.GetString()));
        // The error-code converter is claimed before the plain float rule.
        Assert.Equal("Sensor break", parameters[2].GetProperty("AutodetectConverterData").GetProperty("ErrorCodeStringCollection").GetProperty("-1").GetString());
    }

    [Fact]
    public void ModbusDeviceOnASerialLineSendsEnumValuesByNumber()
    {
        // Values 3 and 7 are not consecutive, so the keys found in PossibleValues show that the
        // enum numbers are kept rather than list positions.
        var enumValue = new EnumValue(new List<ValueEnum> { new(3, "Low"), new(7, "High") }, new ValueEnum(7, "High"), 1);
        var speed = new Parameter("Speed", ElementType.Enum, enumValue,
            new ModbusHoldingRegistryCommunication(40, 2, new ModbusConverters.EnumConverter(2)));
        var device = new Device(null, new SerialModbusCommunication(9), "PR200");

        var json = JsonDocument.Parse(_messaging.GetMessageToGraphics(new AddParametersModel(device, [speed]))).RootElement;

        var connection = json.GetProperty("DeviceMessage").GetProperty("DeviceConnection");
        // Connection type 0 is the serial case, against 1 for TCP above; the port name comes from
        // the serial settings.
        Assert.Equal(0, connection.GetProperty("ConnectionType").GetInt32());
        Assert.Equal("COM3", connection.GetProperty("SerialPort").GetString());
        var parameter = json.GetProperty("ParameterMessages")[0];
        Assert.Equal(2, parameter.GetProperty("ModbusReadCommand").GetInt32());
        // PossibleValues is keyed by the enum number as text, "7" here, and maps it to its title.
        Assert.Equal("High", parameter.GetProperty("ModbusConverterData").GetProperty("PossibleValues").GetProperty("7").GetString());
    }

    [Fact]
    public void ParameterOfNoKnownProtocolStopsTheMessage()
    {
        var device = new Device(null, new SerialModbusCommunication(9), "PR200");
        // TestParameterCommunication is neither a Modbus nor an Mx parameter link, so the service
        // finds no resolver and throws rather than leaving the parameter out.
        var parameter = new Parameter("X", ElementType.Float, 1f, new TestParameterCommunication(1));

        Assert.Throws<ParameterResolverNotFoundException>(() => _messaging.GetMessageToGraphics(new AddParametersModel(device, [parameter])));
    }

    [Fact]
    public void RenamedDeviceAndRemovedDevicesReachTheChart()
    {
        var device = new Device(null, new SerialModbusCommunication(9), "PR200") { UserDeviceName = "Boiler" };
        var id = Guid.NewGuid();

        var update = JsonDocument.Parse(_messaging.GetMessageToGraphics(new UpdateDeviceModel(device))).RootElement;
        var remove = JsonDocument.Parse(_messaging.GetMessageToGraphics(new RemoveDevicesModel([id]))).RootElement;

        // Type 0 is a device update and 1 a removal; the update names the device by its Id and
        // carries the user-set name.
        Assert.Equal(0, update.GetProperty("ConfigurerMessageType").GetInt32());
        Assert.Equal("Boiler", update.GetProperty("UserDeviceName").GetString());
        Assert.Equal(device.Id, update.GetProperty("DeviceId").GetGuid());
        Assert.Equal(1, remove.GetProperty("ConfigurerMessageType").GetInt32());
        Assert.Equal(id, remove.GetProperty("DeviceIds")[0].GetGuid());
    }

    /// <summary>
    /// Fake Mx link that passes its Modbus address, IP and port to MxDeviceCommunication with a
    /// fixed version string.
    /// </summary>
    private sealed class TcpMxCommunication(byte modbusAddress, string ip, string port) : MxDeviceCommunication(modbusAddress, ip, port, "1.0")
    {
        /// <summary>
        /// Host and port are taken as the first two colon-separated parts of Address, so this test
        /// needs Address to hold both.
        /// </summary>
        public override ICommunicationSettings GetCommunicationSettings() => new TcpCommunicationSettings(Address.Split(':')[0], Address.Split(':')[1]);
        public override Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public override Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public override Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public override Task<ReadWriteResult> UpdateAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public override Task<ReadWriteResult> WriteAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public override Task<Dictionary<Attribute, object>> ReadAttributesValues(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parameters) => throw new NotSupportedException();
    }

    /// <summary>
    /// Fake serial Modbus link with a fixed port name and line settings; GetService yields null, so
    /// it offers no extra service.
    /// </summary>
    private sealed class SerialModbusCommunication(byte modbusAddress) : DeviceModbusCommunication(modbusAddress)
    {
        public override string Address => "COM3";
        public override string ProtocolName => "Modbus";
        public override string Version => "1.0";
        public override ICommunicationSettings GetCommunicationSettings() => new SerialCommunicationSettings("COM3", "9", 9600, Parity.None, 8, StopBits.One);
        public override Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public override Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public override Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public override Task<ReadWriteResult> UpdateAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public override Task<ReadWriteResult> WriteAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public override Task<Dictionary<Attribute, object>> ReadAttributesValues(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public override T GetService<T>() => null;
    }
}
