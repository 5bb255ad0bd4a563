/*
 * Builds a start-manipulation request from the message id alone. All other fields of the JSON are
 * ignored, and a missing or null id gives Guid.Empty.
 */
using Jalmenex.ConfigurationMaster.Messages.Manipulation;
using Jalmenex.ConfigurationMaster.Messages.WriteParameters;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;
using System.Text.Json;

namespace Jalmenex.ConfigurationMaster.Extensions.Json.Manipulation
{
    internal static class StartManipulationMessageExtensions
    {
        internal static StartManipulationMessageDto DeserealizaeStartManipulationMessage(this string messageJson)
        {
            return new StartManipulationMessageDto(messageJson.GetMessageId());
        }
    }
}
