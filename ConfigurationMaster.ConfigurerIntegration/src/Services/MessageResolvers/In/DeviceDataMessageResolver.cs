/*
 * Turns inbound device-data JSON text into a DeviceDataModel. It is selected by the DeviceData
 * type tag. The periodical parameter values are decoded through the value resolvers and then
 * converted by IParameterService into ParameterMessageModel entries.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.ConfigurerIntegration.Interfaces;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.DeviceData;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.In;

internal class DeviceDataMessageResolver : InMessageResolverBase, IInMessageResolver
{
    private readonly IEnumerable<IValueMessageResolver> _parameterValueMessageResolvers;
    private readonly IParameterService _parameterService;

    public DeviceDataMessageResolver(IEnumerable<IValueMessageResolver> parameterValueMessageResolvers, IParameterService parameterService) : base(MessageTypeDto.DeviceData)
    {
        _parameterService = parameterService;
        _parameterValueMessageResolvers = parameterValueMessageResolvers;
    }

    public MessageModelBase GetMessage(string configurerData)
    {
        // The value resolvers let the deserializer decode each periodical parameter according to
        // its element type.
        var dto = DeviceDataMessageExtensions.DeserializeDeviceData(configurerData, _parameterValueMessageResolvers.ToList());

        var parameters = new List<ParameterMessageModel>();
        // Only PeriodicalParameters are converted. Order is kept, and an empty collection gives an
        // empty list.
        foreach (var param in dto.PeriodicalParameters)
        {
            var model = _parameterService.GetParameterMessageModel(param);
            parameters.Add(model);
        }

        // DeviceStatus comes from a numeric cast of the DTO value, so both enums must share
        // numbering.
        return new DeviceDataModel(dto.MessageId, dto.DeviceId,dto.DeviceName, (DeviceStatus)dto.DeviceStatus, dto.StatusCheckDate, dto.ErrorMessage, parameters);
    }
}
