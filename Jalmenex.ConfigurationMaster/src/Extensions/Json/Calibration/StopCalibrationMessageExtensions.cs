/*
 * Decodes a stop-calibration request with the same layout as start-calibration: device id, message
 * id, the Parameters to write and the WriteToDevice flag, which defaults to false.
 */
using Jalmenex.ConfigurationMaster.Messages.Calibration;
using Jalmenex.ConfigurationMaster.Messages.WriteParameters;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Jalmenex.ConfigurationMaster.Extensions.Json.Calibration
{
    internal static class StopCalibrationMessageExtensions
    {
        internal static StopCalibrationMessageDto DeserializeStopCalibrationMessage(this string messageJson,
            IEnumerable<IValueMessageResolver> valueResolvers)
        {
            var deviceId = messageJson.GetDeviceId();
            var messageId = messageJson.GetMessageId();
            var jsonNode = JsonNode.Parse(messageJson);
            var parameterJsNodes = jsonNode?["Parameters"]?.AsArray() ?? new JsonArray();
            var writeParameters = new List<WriteParameterMessageDto>();
            // Null entries in Parameters are skipped. Every other entry becomes one
            // WriteParameterMessageDto, kept in array order.
            foreach (var parameterJsNode in parameterJsNodes)
            {
                if (parameterJsNode is not null)
                {
                    var parameter = parameterJsNode
                        .DeserializeParameterMessage(valueResolvers);
                    writeParameters.Add(parameter);
                }
            }
            // Reading this flag on a null node is allowed and yields false, which matches the
            // empty parameter list for a null message.
            var writeToDevice = jsonNode.GetWriteToDevice();
            StopCalibrationMessageDto stopCalibrationMessageDto = new(deviceId, writeParameters, messageId, writeToDevice);
            return stopCalibrationMessageDto;
        }
    }
}
