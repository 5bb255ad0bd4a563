/*
 * Stand-in for the device and the configurator's link to it: a device of the Jalmenex protocol
 * (the protocol of the JalmenexConfigurations wizards, so 003 can describe it to the chart
 * program) whose parameter values are kept in memory by communication id. Reading a parameter
 * gives it the device's value, writing stores the parameter's value, and SetDeviceValue changes a
 * value as the device itself would. It lies on this machine at network address 1.
 */
using System.Collections.Concurrent;
using CommonFileConfigurationCommunication.Communications;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using OwenioNet.Types;
using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;

namespace ConfiguratorHost;

public class MemoryDeviceCommunication(string protocolName, string version) : DeviceJalmenexCommunication(1, AddressLengthType.Bits8)
{
    private readonly ConcurrentDictionary<object, object> _values = new();

    public override string Address => "127.0.0.1";

    public override string ProtocolName { get; } = protocolName;

    public override string Version { get; } = version;

    public override ICommunicationSettings GetCommunicationSettings() => new TcpCommunicationSettings(Address, "0");

    public void SetDeviceValue(object id, object value) => _values[id] = value;

    public object GetDeviceValue(object id) => _values[id];

    public override Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters)
    {
        var list = parameters.ToList();
        foreach (var parameter in list)
        {
            parameter.Value = _values[parameter.CommunicationParameters.Id];
        }

        return Task.FromResult(new ReadWriteResult(list, string.Empty));
    }

    public override Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters)
    {
        var list = parameters.ToList();
        foreach (var parameter in list)
        {
            _values[parameter.CommunicationParameters.Id] = parameter.Value;
            Console.WriteLine($"[device] {parameter.CommunicationParameters.Id} {parameter.Name} = {parameter.Value}");
        }

        return Task.FromResult(new ReadWriteResult(list, string.Empty));
    }

    public override Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters)
        => Task.FromResult(parameters.ToDictionary(p => p, p => _values[p.CommunicationParameters.Id]));

    // Attributes are fixed in the description file and not kept on the device.
    public override Task<ReadWriteResult> UpdateAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes) => throw new NotSupportedException();

    public override Task<ReadWriteResult> WriteAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes) => throw new NotSupportedException();

    public override Task<Dictionary<Attribute, object>> ReadAttributesValues(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes) => throw new NotSupportedException();

    public override T GetService<T>() where T : class => null;
}
