/*
 * Serializes a base response model into JSON for the helper application, carrying message id,
 * request id, type, error flag and error text. A model of another type yields an empty string.
 */
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out
{
    internal class BaseResponseOutMessageResolver : OutMessageResolverBase, IOutMessageResolver
    {
        internal BaseResponseOutMessageResolver() : base(MessageTypeDto.BaseResponse)
        {
        }

        public string GetMessageContent(MessageModelBase configurationMasterCommunicationModelBase)
        {
            var specificMessage = configurationMasterCommunicationModelBase as BaseResponseMessageModel;

            if (specificMessage == null)
            {
                return string.Empty;
            }

            // MessageType is cast to MessageTypeDto by numeric value, so both enums must keep the
            // same numbers.
            var messageDto = new BaseResponseMessageDto(specificMessage.MessageId, specificMessage.RequestId, (MessageTypeDto)specificMessage.MessageType, specificMessage.IsError, specificMessage.ErrorMessage);
            return messageDto.SerializeBaseResponseMessage();
        }
    }
}
