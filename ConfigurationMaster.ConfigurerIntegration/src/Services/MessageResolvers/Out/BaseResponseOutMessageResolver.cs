/*
 * Serializes a BaseResponseMessageModel into outbound JSON text. It is registered for the
 * BaseResponseMessage type.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Out;

internal class BaseResponseOutMessageResolver : OutMessageResolverBase, IOutMessageResolver
{
    public BaseResponseOutMessageResolver() : base(MessageType.BaseResponseMessage)
    {
    }

    public string GetMessageContent(MessageModelBase configurationMasterCommunicationModelBase)
    {
        // A model of another type yields an empty string. Resolvers that call GetTypedMessage
        // throw in that case instead.
        if (configurationMasterCommunicationModelBase is not BaseResponseMessageModel baseResponseMessageModel)
        {
            return string.Empty;
        }

        // The message type is cast back to MessageTypeDto by number, mirroring the inbound
        // resolver's cast.
        var dto = new BaseResponseMessageDto(baseResponseMessageModel.MessageId, baseResponseMessageModel.RequestId, (MessageTypeDto)baseResponseMessageModel.MessageType, baseResponseMessageModel.IsError, baseResponseMessageModel.ErrorMessage);

        return dto.SerializeBaseResponseMessage();
    }
}
