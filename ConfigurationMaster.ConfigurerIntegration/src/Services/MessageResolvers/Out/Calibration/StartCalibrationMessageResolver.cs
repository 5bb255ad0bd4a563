/*
 * Serializes a StartCalibrationMessageModel into outbound JSON text. Its parameters are first
 * converted into write-parameter DTOs by IParameterService. The result is then written with the
 * same serializer the write-parameters resolver uses, with the value resolvers passed in to encode
 * each typed value.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.ConfigurerIntegration.Interfaces;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Calibration;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Calibration;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Out.Calibration;

internal class StartCalibrationMessageResolver : OutMessageResolverBase, IOutMessageResolver
{
    private readonly IParameterService _parameterService;
    private readonly IEnumerable<IValueMessageResolver> _valueMessageResolvers;

    /// <summary>
    /// This resolver is keyed on MessageType.Calibration, so calibration-start models must carry
    /// that type to be routed here.
    /// </summary>
    public StartCalibrationMessageResolver(IParameterService parameterService, IEnumerable<IValueMessageResolver> valueMessageResolvers) : base(MessageType.Calibration)
    {
        _parameterService = parameterService;
        _valueMessageResolvers = valueMessageResolvers;
    }

    public string GetMessageContent(MessageModelBase outMessageModelBase)
    {
        // GetTypedMessage throws IncorrectMessageModelForResolverException if the model is not a
        // StartCalibrationMessageModel.
        var typedMessage = GetTypedMessage<StartCalibrationMessageModel>(outMessageModelBase);
        var parameters = _parameterService.GetWriteParameterMessageDtos(typedMessage.Parameters);

        // The WriteToDevice flag is passed through unchanged.
        var dto = new StartCalibrationMessageDto(typedMessage.DeviceId, parameters, typedMessage.MessageId, typedMessage.WriteToDevice);
        // The value resolvers are handed to the serializer so each parameter value is written
        // according to its element type.
        return dto.SerializeWriteParametersMessageBaseDto(_valueMessageResolvers.ToList());
    }
}
