/*
 * Holds the one message type that a resolver accepts. IsDataSatisfied reads the type from raw
 * content with GetMessageType and compares it, which lets a caller pick the right resolver before
 * calling GetMessage.
 */
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages;
using System;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.In
{
    internal class InMessageResolverBase
    {
        private readonly MessageTypeDto _type;

        protected InMessageResolverBase(MessageTypeDto type)
        {
            _type = type;
        }

        public bool IsDataSatisfied(string messageContent)
        {
            return messageContent.GetMessageType().Equals(_type);
        }
    }
}
