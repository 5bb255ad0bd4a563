/*
 * Serializes a WriteParametersMessageModel into outbound JSON text. Its parameter models are
 * converted into write DTOs by IParameterService. The value resolvers are then passed to the
 * shared serializer, which encodes each value according to its element type. The WriteToDevice
 * flag is carried through unchanged.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.ConfigurerIntegration.Interfaces;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.WriteParameters;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.WriteParameters;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Out;

internal class WriteParametersMessageResolver : OutMessageResolverBase, IOutMessageResolver
{
    private readonly IEnumerable<IValueMessageResolver> _valueMessageResolvers;
    private readonly IParameterService _parameterService;

    public WriteParametersMessageResolver(IEnumerable<IValueMessageResolver> valueMessageResolvers, IParameterService parameterService) : base(MessageType.WriteParametersMessage)
    {
        _valueMessageResolvers = valueMessageResolvers;
        _parameterService = parameterService;
    }

    public string GetMessageContent(MessageModelBase outMessageModelBase)
    {
        // Uses the private overload below, so a model of any other type throws
        // IncorrectMessageModelForResolverException.
        var typedMessage = GetTypedMessage(outMessageModelBase);
        // Parameter models become write-parameter DTOs before serialization.
        var parameters = _parameterService.GetWriteParameterMessageDtos(typedMessage.Parameters);


        // Argument order is device id, parameters, message id, then the WriteToDevice flag.
        var dto = new WriteParametersMessageDto( typedMessage.DeviceId, parameters, typedMessage.MessageId, typedMessage.WriteToDevice);
        // The serializer needs the value resolvers to write each parameter value by its element
        // type.
        return dto.SerializeWriteParametersMessageBaseDto( _valueMessageResolvers.ToList());
    }

    /// <summary>
    /// Fixes the generic argument to WriteParametersMessageModel for this resolver.
    /// </summary>
    private WriteParametersMessageModel GetTypedMessage(MessageModelBase outMessageModelBase)
    {
        return GetTypedMessage<WriteParametersMessageModel>(outMessageModelBase);
    }
}
