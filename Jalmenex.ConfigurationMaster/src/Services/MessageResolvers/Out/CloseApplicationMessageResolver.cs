/*
 * Serializes a close application message that carries only the id of the given model. Any model
 * type is accepted, since only MessageId is read.
 */
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out
{
    internal class CloseApplicationMessageResolver : OutMessageResolverBase, IOutMessageResolver
    {
        internal CloseApplicationMessageResolver() : base(MessageTypeDto.CloseApplication)
        {
        }

        public string GetMessageContent(MessageModelBase configurationMasterCommunicationModelBase)
        {
            // There is no type or null check here, so a null model throws NullReferenceException.
            var closeApplicationMessage = new CloseApplicationMessageDto(configurationMasterCommunicationModelBase.MessageId);
            return closeApplicationMessage.SerializeCloaseApplicationMessage();
        }
    }
}
