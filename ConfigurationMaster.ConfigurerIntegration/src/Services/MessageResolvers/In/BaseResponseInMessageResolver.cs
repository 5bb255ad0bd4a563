/*
 * Turns inbound base-response JSON text into a BaseResponseMessageModel. It is chosen when the
 * text's type tag is BaseResponseMessage.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.In;

internal class BaseResponseInMessageResolver : InMessageResolverBase, IInMessageResolver
{
    public BaseResponseInMessageResolver() : base(MessageTypeDto.BaseResponseMessage)
    {
    }

    public MessageModelBase GetMessage(string messageContent)
    {
        var dto = messageContent.DeserializeBaseResponseMessage();

        // The (MessageType) cast converts by underlying number, so MessageTypeDto and MessageType
        // must keep the same values.
        return new BaseResponseMessageModel(dto.MessageId, dto.RequestId, (MessageType)dto.MessageType, dto.IsError, dto.ErrorMessage);
    }
}
