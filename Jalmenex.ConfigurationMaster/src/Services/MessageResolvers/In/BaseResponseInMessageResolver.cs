/*
 * Turns raw BaseResponse message content into a DTO through DeserializeBaseResponseMessage; the
 * type check comes from the base class.
 */
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.In
{
    internal class BaseResponseInMessageResolver : InMessageResolverBase, IInMessageResolver
    {
        internal BaseResponseInMessageResolver() : base(MessageTypeDto.BaseResponse) { }

        public MessageBaseDto GetMessage(string messageContent)
        {
            return messageContent.DeserializeBaseResponseMessage();
        }
    }
}
