/*
 * Base for outgoing resolvers. It holds the one message type each subclass passes in and answers
 * whether a model's MessageType matches it.
 */
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out;

internal class OutMessageResolverBase
{
    private readonly MessageTypeDto _type;

    protected OutMessageResolverBase(MessageTypeDto type)
    {
        _type = type;
    }
    
    public bool IsSatisfied(MessageModelBase configurationMasterCommunicationModelBase)
    {
        // The model's MessageType is cast to MessageTypeDto before comparing, so a model matches
        // on its type value alone, whatever its class.
        var isCorrectType = 
            ((MessageTypeDto)configurationMasterCommunicationModelBase.MessageType)
            .Equals(_type);

        return isCorrectType;
    }
    
    protected T? GetTypedModel<T>(MessageModelBase messageModelBase) where T : class
    {
        // Returns null when the model is not a T.
        return messageModelBase as T;
    }
}
