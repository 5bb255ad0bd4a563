/*
 * Serializes a position model's Top and Left coordinates together with its MessageId. A model of
 * any other class produces an empty string.
 */
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Extensions.Json;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out;

internal class ConfigurationMasterPositionMessageResolver : OutMessageResolverBase, IOutMessageResolver
{
    internal ConfigurationMasterPositionMessageResolver() : base(MessageTypeDto.Position)
    {
    }

    public string GetMessageContent(MessageModelBase configurationMasterCommunicationModelBase)
    {
        if(configurationMasterCommunicationModelBase is not ConfigurationMasterPositionModel model)
            return string.Empty;
        
        // Arguments go in the order Top, Left, MessageId. MessageId is read through the base
        // reference, which points to the same object as model.
        return new ConfigurationMasterPositionMessageDto(
            model.Top, 
            model.Left, configurationMasterCommunicationModelBase.MessageId)
            .SerializePositionMessage();
    }
}
