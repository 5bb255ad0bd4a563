/*
 * Decodes a start-calibration request the same way as a write-parameters request: the device and
 * message ids, each non-null Parameters entry decoded through the value resolvers, and the
 * WriteToDevice flag.
 */
using Jalmenex.ConfigurationMaster.Messages.StartCalibration;
using Jalmenex.ConfigurationMaster.Messages.WriteParameters;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Jalmenex.ConfigurationMaster.Extensions.Json.Calibration
{
    internal static class StartCalibrationMessageExtensions
    {
        internal static StartCalibrationMessageDto DeserializeStartCalibrationMessage(this string messageJson,
            IEnumerable<IValueMessageResolver> valueResolvers)
        {
            var deviceId = messageJson.GetDeviceId();
            var messageId  = messageJson.GetMessageId();
            var jsonNode = JsonNode.Parse(messageJson);
            // A JSON literal null message yields an empty parameter list through the
            // null-conditional chain instead of returning early.
            var parameterJsNodes = jsonNode?["Parameters"]?.AsArray() ?? new JsonArray();
            var writeParameters = new List<WriteParameterMessageDto>();
            foreach (var parameterJsNode in parameterJsNodes)
            {
                if (parameterJsNode is not null)
                {
                    var parameter = parameterJsNode
                        .DeserializeParameterMessage(valueResolvers);
                    writeParameters.Add(parameter);
                }
            }
            // GetWriteToDevice accepts a null node, so a null message gives false.
            var writeToDevice = jsonNode.GetWriteToDevice();
            StartCalibrationMessageDto startCalibrationMessageDto = new(deviceId, writeParameters, messageId, writeToDevice);
            return startCalibrationMessageDto;
        }
    }
}
