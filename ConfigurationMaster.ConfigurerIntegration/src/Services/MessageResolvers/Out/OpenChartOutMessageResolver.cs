/*
 * Serializes an OpenChartMessageModelModel into outbound JSON text that carries its parameter ids
 * and message id.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Out;

internal class OpenChartOutMessageResolver : OutMessageResolverBase, IOutMessageResolver
{
    public OpenChartOutMessageResolver() : base(MessageType.OpenChart)
    {
    }

    public string GetMessageContent(MessageModelBase outMessageModelBase)
    {
        // GetTypedMessage throws IncorrectMessageModelForResolverException for any other model
        // type.
        var typedMessage = GetTypedMessage<OpenChartMessageModelModel>(outMessageModelBase);

        var dto = new OpenChartMessageDto(typedMessage.ParameterIds, typedMessage.MessageId);

        return dto.SerializeOpenChartOutMessage();
    }
}
