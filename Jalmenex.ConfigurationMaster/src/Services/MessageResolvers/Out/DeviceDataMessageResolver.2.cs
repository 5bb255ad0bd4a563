/*
 * Serializes a device data model into a DeviceDataMessageDto: status, check date, error text and
 * its periodical parameters. GetMessageContent checks the model class, GetMessageModel copies the
 * fields, and GetParameters converts each parameter through ParameterService, logging and skipping
 * any that fail. The value resolvers built in the constructor are passed to the serializer.
 */
using Jalmenex.Common.Tools.Logging;
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Exceptions;
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Messages.DeviceStatus;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out;

internal class DeviceDataMessageResolver : OutMessageResolverBase, IOutMessageResolver
{
    private readonly IEnumerable<IValueMessageResolver> _parameterValueResolvers;
    private static readonly Type _classType = typeof(DeviceDataMessageResolver);
    private readonly IParameterService _parameterService;

    internal DeviceDataMessageResolver() : base(MessageTypeDto.DeviceData)
    {
        // The same six value resolvers as the configure-device message, handed to every serialize
        // call.
        _parameterValueResolvers = new List<IValueMessageResolver>
        {
            new UlongValueMessageResolver(),
            new LongValueMessageResolver(),
            new EnumValueMessageResolver(),
            new FloatValueMessageResolver(),
            new DateTimeValueMessageResolver(),
            new StringValueMessageResolver()
        };
        _parameterService = new ParameterService();
    }


    public string GetMessageContent(MessageModelBase communicationModelBase)
    {
        // Unlike the configure-device resolver, a model of another class yields an empty string
        // rather than a placeholder message.
        if(communicationModelBase is not DeviceDataModel deviceStatusModel)
            return string.Empty;

        return GetMessageModel(deviceStatusModel).SerializeDeviceStatusMessage(_parameterValueResolvers);
    }

    private DeviceDataMessageDto GetMessageModel(DeviceDataModel deviceStatusModel)
    {
        // Only PeriodicalParameters are sent. With none, the message carries an empty list.
        var parameters = GetParameters(deviceStatusModel.PeriodicalParameters);

        return new DeviceDataMessageDto(
            deviceStatusModel.MessageId,
            deviceStatusModel.DeviceId,
            deviceStatusModel.DeviceName,
            (DeviceStatusDto)deviceStatusModel.DeviceStatus,
            deviceStatusModel.StatusCheckDate,
            deviceStatusModel.ErrorMessage,
            parameters);
    }

    private List<Messages.ConfigureDevice.ParameterMessageDto> GetParameters(IReadOnlyList<Parameter> parameters)
    {
        var parametersList = new List<Messages.ConfigureDevice.ParameterMessageDto>();
        
        var functionName = nameof(GetParameters);
            // A failing parameter is logged with the text "Exception" and dropped, so the list can
            // be shorter than the input. For example, 5 parameters with one failure give 4
            // entries.
            foreach (var parameter in parameters)
            {
                try
                {
                    var parameterMessage = _parameterService.GetParameterMessage(parameter);

                    parametersList.Add(parameterMessage);
                }
                catch (Exception ex)
                {
                    JalmenexLogging.LogErrorException(
                        _classType,
                        functionName,
                        "Exception",
                        ex);
                }
            }

        return parametersList;
    }
}
