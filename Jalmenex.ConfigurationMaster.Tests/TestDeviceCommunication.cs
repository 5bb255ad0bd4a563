/*
 * Provides an in-memory device link for Device tests. Parameters are matched to entries of
 * DeviceValues by the Id of their TestParameterCommunication. Reads copy those values into the
 * parameters, writes copy them back and record each parameter, and IsOffline makes every parameter
 * call fail before it does anything. Attribute calls are not supported.
 */
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.ProjectClasses;
using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;

namespace Jalmenex.ConfigurationMaster.Tests;

/// <summary>
/// Id is the key into DeviceValues; boxed int keys compare by value, so a parameter with Id 1 finds
/// the entry stored under 1.
/// </summary>
public record TestParameterCommunication(object Id) : IParametersCommunication;

/// <summary>
/// Device link of the tests: the device's values live in <see cref="DeviceValues"/> by
/// communication id; every parameter handed to a write is recorded.
/// </summary>
public class TestDeviceCommunication : IDeviceCommunication
{
    public Dictionary<object, object> DeviceValues { get; } = new();

    public List<Parameter> Written { get; } = new();

    public bool IsOffline { get; set; }

    public Device CurrentDevice { get; set; }

    public string Address => "127.0.0.1:502";

    public string ProtocolName { get; set; } = "Test";

    public string Version { get; set; } = "1.0";

    public ICommunicationSettings GetCommunicationSettings() => new TcpCommunicationSettings("127.0.0.1", "502");

    public Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters)
    {
        // Checked before the list is built, so an offline call neither reads nor changes any
        // parameter.
        ThrowIfOffline();
        var list = parameters.ToList();
        foreach (var parameter in list)
        {
            // An id with no stored value throws KeyNotFoundException, so every parameter that is
            // read needs a seeded entry.
            parameter.Value = DeviceValues[parameter.CommunicationParameters.Id];
        }

        // The same list is returned as the updated parameters, so the result names every parameter
        // passed in.
        return Task.FromResult(new ReadWriteResult(list, string.Empty));
    }

    public Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters)
    {
        ThrowIfOffline();
        var list = parameters.ToList();
        foreach (var parameter in list)
        {
            DeviceValues[parameter.CommunicationParameters.Id] = parameter.Value;
            // Written keeps call order and duplicates, which lets tests compare it with an exact
            // sequence.
            Written.Add(parameter);
        }

        return Task.FromResult(new ReadWriteResult(list, string.Empty));
    }

    public Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters)
    {
        ThrowIfOffline();
        // Returns the device values without assigning them to the parameters, unlike
        // UpdateParameters.
        return Task.FromResult(parameters.ToDictionary(p => p, p => DeviceValues[p.CommunicationParameters.Id]));
    }

    public Task<ReadWriteResult> UpdateAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes) => throw new NotSupportedException();

    public Task<ReadWriteResult> WriteAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes) => throw new NotSupportedException();

    public Task<Dictionary<Attribute, object>> ReadAttributesValues(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes) => throw new NotSupportedException();

    public T GetService<T>() where T : class => null;

    private void ThrowIfOffline()
    {
        if (IsOffline)
        {
            throw new DeviceOfflineException(Address);
        }
    }
}
