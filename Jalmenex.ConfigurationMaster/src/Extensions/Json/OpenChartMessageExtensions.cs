/*
 * Turns an open-chart request into an OpenChartMessageDto that holds the requested parameter ids
 * and the message id.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Jalmenex.ConfigurationMaster.Extensions.Json
{
    internal static class OpenChartMessageExtensions
    {
        internal static OpenChartMessageDto DeserializeOpenChartMessage(this string openChartMessageJson)
        {
            var jNode = JsonNode.Parse(openChartMessageJson) ?? new JsonObject();
            var messageId = openChartMessageJson.GetMessageId();
            // Null array elements become Guid.Empty and ToHashSet drops repeats, so [a, null, a,
            // null] yields {a, Guid.Empty}. A missing ParameterIds array yields an empty set.
            var parameterIds = jNode["ParameterIds"]?.AsArray()
                .Select(x=> x?.GetValue<Guid>() ?? Guid.Empty).ToHashSet();
            var openChartMessageDto = new OpenChartMessageDto(parameterIds ?? new HashSet<Guid>(), messageId);
            return openChartMessageDto;
        }
    }
}
