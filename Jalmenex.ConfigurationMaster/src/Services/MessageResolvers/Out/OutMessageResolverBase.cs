/*
 * Base for outgoing message resolvers: it stores the message type each one handles and tests a
 * model against it.
 */
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out
{
    internal class OutMessageResolverBase
    {
        private readonly MessageTypeDto _type;

        protected OutMessageResolverBase(MessageTypeDto type)
        {
            _type = type;
        }
        
        public bool IsSatisfied(MessageModelBase configurationMasterCommunicationModelBase)
        {
            // The model's MessageType is cast to MessageTypeDto by numeric value, so the two enums
            // must keep the same numbers.
            return ((MessageTypeDto)configurationMasterCommunicationModelBase.MessageType).Equals(_type);
        }

        protected T? GetTypedModel<T>(MessageModelBase messageModelBase) where T : class
        {
            return messageModelBase as T;
        }
    }
}
