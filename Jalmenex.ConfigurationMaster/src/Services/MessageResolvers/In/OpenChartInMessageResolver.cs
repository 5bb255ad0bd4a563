/*
 * Turns OpenChart message content into a DTO through DeserializeOpenChartMessage; the type check
 * comes from the base class.
 */
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.In
{
    internal class OpenChartInMessageResolver : InMessageResolverBase, IInMessageResolver
    {
        internal OpenChartInMessageResolver() : base(MessageTypeDto.OpenChart) { }

        public MessageBaseDto GetMessage(string messageContent)
        {
            return messageContent.DeserializeOpenChartMessage();
        }
    }
}
