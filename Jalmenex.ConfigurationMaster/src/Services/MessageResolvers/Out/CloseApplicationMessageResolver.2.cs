/*
 * Builds the close-application message from nothing but the model's MessageId, so it accepts any
 * MessageModelBase subtype.
 */
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Extensions.Json;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out;

internal class CloseApplicationMessageResolver : OutMessageResolverBase, IOutMessageResolver
{
    internal CloseApplicationMessageResolver() : base(MessageTypeDto.CloseApplication)
    {
    }

    public string GetMessageContent(MessageModelBase configurationMasterCommunicationModelBase)
    {
        // No class check is made here: whatever model is passed, only its MessageId reaches the
        // serialized DTO.
        return new CloseApplicationMessageDto(configurationMasterCommunicationModelBase.MessageId)
            .SerializeCloaseApplicationMessage();
    }
}
