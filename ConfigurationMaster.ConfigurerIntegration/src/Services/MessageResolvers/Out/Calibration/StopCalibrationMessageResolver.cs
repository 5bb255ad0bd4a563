/*
 * Serializes a StopCalibrationMessageModel into outbound JSON text. Its parameters are first
 * converted into write-parameter DTOs by IParameterService. The result is then written with the
 * shared write-parameters serializer, with the value resolvers passed in to encode each typed
 * value.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.ConfigurerIntegration.Interfaces;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Calibration;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Calibration;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Out.Calibration;

internal class StopCalibrationMessageResolver : OutMessageResolverBase, IOutMessageResolver
{
    private readonly IParameterService _parameterService;
    private readonly IEnumerable<IValueMessageResolver> _valueMessageResolvers;

    /// <summary>
    /// This resolver is keyed on MessageType.StopCalibration. The start counterpart uses
    /// MessageType.Calibration.
    /// </summary>
    public StopCalibrationMessageResolver(IParameterService parameterService, IEnumerable<IValueMessageResolver> valueMessageResolvers) : base(MessageType.StopCalibration)
    {
        _parameterService = parameterService;
        _valueMessageResolvers = valueMessageResolvers;
    }

    public string GetMessageContent(MessageModelBase outMessageModelBase)
    {
        // GetTypedMessage throws IncorrectMessageModelForResolverException if the model is not a
        // StopCalibrationMessageModel.
        var typedMessage = GetTypedMessage<StopCalibrationMessageModel>(outMessageModelBase);
        var parameters = _parameterService.GetWriteParameterMessageDtos(typedMessage.Parameters);

        // Device id, converted parameters, message id and the WriteToDevice flag are passed
        // through in that order.
        var dto = new StopCalibrationMessageDto(typedMessage.DeviceId, parameters, typedMessage.MessageId, typedMessage.WriteToDevice);
        // The value resolvers let the serializer encode each parameter value by its element type.
        return dto.SerializeWriteParametersMessageBaseDto(_valueMessageResolvers.ToList());
    }
}
