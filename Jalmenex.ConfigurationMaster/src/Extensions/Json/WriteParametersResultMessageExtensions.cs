/*
 * Serializes a write-parameters result to JSON text. The shared base fields come first, then the
 * device details, the error state, the id of the request being answered, and one object for each
 * parameter write result.
 */
using Jalmenex.ConfigurationMaster.Messages.WriteParametersResult;
using System.Text.Json.Nodes;

namespace Jalmenex.ConfigurationMaster.Extensions.Json
{
    internal static class WriteParametersResultMessageExtensions
    {
        internal static string SerializeWriteParametersResultMessageDto(this WriteParametersResultMessageDto writeParametersResultMessageDto)
        {
            var writeResults = new JsonArray();
            foreach (var valueResult in writeParametersResultMessageDto.WriteValueResults)
            {
                var valueResultJObject = valueResult.GetParameterValueResultJsonObject();
                writeResults.Add(valueResultJObject);
            }
            var baseMessageObj = writeParametersResultMessageDto.SerializeBaseMessageDto();
            // JsonObject.Add throws on a duplicate key, so none of these names may repeat the base
            // fields MessageType or MessageId.
            baseMessageObj.Add("DeviceId", writeParametersResultMessageDto.DeviceId);
            baseMessageObj.Add("DeviceName", writeParametersResultMessageDto.DeviceName);
            baseMessageObj.Add("ErrorMessage", writeParametersResultMessageDto.ErrorMessage);
            baseMessageObj.Add("IsError", writeParametersResultMessageDto.IsError);
            baseMessageObj.Add("RequestId", writeParametersResultMessageDto.RequestId);
            baseMessageObj.Add("WriteValueResults", writeResults);
            // JsonNode.ToString writes the object as indented JSON text.
            return baseMessageObj.ToString();
        }
        /// <summary>
        /// Maps one parameter's write outcome to a flat JSON object with its id, name and error
        /// flag.
        /// </summary>
        private static JsonObject GetParameterValueResultJsonObject(this
            WriteParameterValueResultMessageDto valueResult)
        {
            return new JsonObject()
            {
                {"Description",valueResult.Description},
                {"ErrorText",valueResult.ErrorText},
                {"IsError", valueResult.IsError},
                {"ParameterId", valueResult.ParameterId },
                {"ParameterName", valueResult.ParameterName }
            };
        }
    }
}
