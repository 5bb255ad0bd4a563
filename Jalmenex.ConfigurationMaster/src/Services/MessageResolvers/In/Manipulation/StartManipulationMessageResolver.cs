/*
 * Turns StartManipulation message content into a DTO through the Manipulation JSON extension,
 * without the value resolvers that the calibration resolvers pass.
 */
using Jalmenex.ConfigurationMaster.Extensions.Json.Manipulation;
using Jalmenex.ConfigurationMaster.Messages;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.In.Manipulation
{
    internal class StartManipulationMessageResolver : InMessageResolverBase, IInMessageResolver
    {
        internal StartManipulationMessageResolver() : base(MessageTypeDto.StartManipulation) { }

        public MessageBaseDto GetMessage(string messageContent)
        {
            return messageContent.DeserealizaeStartManipulationMessage();
        }
    }
}
