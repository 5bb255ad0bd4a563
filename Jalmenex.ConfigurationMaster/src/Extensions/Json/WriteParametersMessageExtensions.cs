/*
 * Builds a WriteParametersMessageDto from a write-parameters request. The device and message ids
 * come from their own parses, each non-null entry of the Parameters array is decoded by the
 * parameter extensions, and WriteToDevice defaults to false.
 */
using Jalmenex.ConfigurationMaster.Messages.WriteParameters;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Jalmenex.ConfigurationMaster.Extensions.Json
{
    internal static class WriteParametersMessageExtensions
    {
        internal static WriteParametersMessageDto DeserializeWriteParametersMessage(this string messageContent,
            IEnumerable<IValueMessageResolver> valueResolvers)
        {
            var deviceId = messageContent.GetDeviceId();
            var messageId = messageContent.GetMessageId();
            var jsonNode = JsonNode.Parse(messageContent);
            // A message that is the JSON literal null gives Guid.Empty for both ids, no parameters
            // and WriteToDevice false.
            if (jsonNode is null)
            {
                return new WriteParametersMessageDto(deviceId, new(), messageId, false);
            }
            var parameterJsNodes = jsonNode["Parameters"]?.AsArray() ?? new JsonArray();
            var writeParameters = new List<WriteParameterMessageDto>();
            foreach (var parameterJsNode in parameterJsNodes)
            {
                // Null array entries are skipped rather than turned into empty parameters, so [p1,
                // null, p2] yields two writes.
                if (parameterJsNode is not null)
                {
                    var parameter = parameterJsNode
                        .DeserializeParameterMessage(valueResolvers);
                    writeParameters.Add(parameter);
                }
            }

            var writeToDevice = jsonNode.GetWriteToDevice();
            WriteParametersMessageDto writeParametersMessageDto = new(deviceId, writeParameters, messageId, writeToDevice);
            return writeParametersMessageDto;
        }
    }
}
