/*
 * Builds a stop-manipulation request that carries only the message id read from the JSON. Other
 * fields are ignored, and an absent id becomes Guid.Empty.
 */
using Jalmenex.ConfigurationMaster.Messages.Manipulation;
using Jalmenex.ConfigurationMaster.Messages.WriteParameters;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;
using System.Text.Json;

namespace Jalmenex.ConfigurationMaster.Extensions.Json.Manipulation
{
    internal static class StopManipulationMessageExtensions
    {
        internal static StopManipulationMessageDto DeserealizeStopManipulationMessage(this string messageContent)
        {
            return new StopManipulationMessageDto(messageContent.GetMessageId());
        }
    }
}
