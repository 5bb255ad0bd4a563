/*
 * Turns a base response model into serialized message text by copying its ids, message type, error
 * flag and error text into a BaseResponseMessageDto. Any other model yields an empty string.
 */
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Extensions.Json;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out;

internal class BaseResponseOutMessageResolver : OutMessageResolverBase, IOutMessageResolver
{
    internal BaseResponseOutMessageResolver() : base(MessageTypeDto.BaseResponse)
    {
    }

    public string GetMessageContent(MessageModelBase configurationMasterCommunicationModelBase)
    {
        // The class check protects the field reads below. A model of another class gets an empty
        // string rather than an exception, even when its MessageType says BaseResponse.
        if(configurationMasterCommunicationModelBase is not BaseResponseMessageModel baseResponseMessageModel)
            return string.Empty;
        
        // MessageType is cast straight to MessageTypeDto, so the model's value passes through
        // unchanged.
        return new BaseResponseMessageDto(
            baseResponseMessageModel.MessageId,
            baseResponseMessageModel.RequestId,
            (MessageTypeDto)baseResponseMessageModel.MessageType,
            baseResponseMessageModel.IsError,
            baseResponseMessageModel.ErrorMessage).SerializeBaseResponseMessage();
    }
}
