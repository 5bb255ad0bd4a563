/*
 * Turns inbound configure-device JSON text into a ConfigureDeviceMessageModel. Typed parameter
 * values are decoded by the injected value resolvers during deserialization. Each decoded
 * parameter is then converted into a ParameterMessageModel by IParameterService.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.ConfigurerIntegration.Interfaces;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.In;

internal class ConfigureDeviceMessageResolver : InMessageResolverBase, IInMessageResolver
{
    private readonly IEnumerable<IValueMessageResolver> _parameterValueMessageResolvers;
    private readonly IParameterService _parameterService;

    public ConfigureDeviceMessageResolver(IEnumerable<IValueMessageResolver> parameterValueMessageResolvers, IParameterService parameterService) : base(MessageTypeDto.ConfigureDevice)
    {
        _parameterValueMessageResolvers = parameterValueMessageResolvers;
        _parameterService = parameterService;
    }

    public MessageModelBase GetMessage(string configurerData)
    {
        // The value resolver list is handed to the deserializer so it can pick, per parameter, the
        // resolver for that parameter's element type.
        var dto = DeviceMessageExtensions.DeserializeDeviceMessage(configurerData, _parameterValueMessageResolvers.ToList());

        var parameters = new List<ParameterMessageModel>();
        // Parameters are converted one by one and keep their order. An empty parameter collection
        // produces an empty list in the model.
        foreach (var param in dto.Parameters)
        {
            var model = _parameterService.GetParameterMessageModel(param);
            parameters.Add(model);
        }

        // Device id, name, user-given name, number, address and configuration file path are copied
        // through unchanged.
        return new ConfigureDeviceMessageModel(dto.DeviceId, dto.DeviceName, dto.UserDeviceName, dto.DeviceNumber, dto.DeviceAddress, dto.ConfigurationFilePath, parameters, dto.MessageId);
    }
}
