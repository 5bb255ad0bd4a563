/*
 * Converts parameter messages between DTOs and JSON in both directions. Serialization walks the
 * parameter and each of its attributes, asks the first value resolver registered for the element
 * type to render each value, and embeds that text as parsed JSON. Deserialization reads a
 * parameter's id, name and element type, then hands the raw value JSON to the resolver that
 * matches that element type. In both directions the order of the resolvers matters, because the
 * first match wins.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice.Attribute;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Messages.WriteParameters;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;

namespace Jalmenex.ConfigurationMaster.Extensions.Json
{
    internal static class ParameterMessageDtoExtensions
    {
        /// <summary>
        /// Each attribute value is resolved with the attribute's own ElementType, not the
        /// parameter's, so one parameter can carry attributes of different value kinds.
        /// </summary>
        internal static JsonObject SerializeParameterMessageDto(this ParameterMessageDto parameterMessageDto,
            IEnumerable<IValueMessageResolver> parameterValueResolvers)
        {
            var jAttributes = new JsonArray();

            foreach (var attributeMessage in parameterMessageDto.Attributes)
            {
                var elementType = attributeMessage.ElementType;
                var valueJNode = attributeMessage.AttributeValueMessage.GetValueJsonNode(elementType, parameterValueResolvers);
                var jAttribute = new JsonObject()
                {
                    { "Name", attributeMessage.Name },
                    { "AttributeValueMessage", valueJNode},
                    {"AttributeType", (int)attributeMessage.AttributeType},
                    {"ElementType", (int)attributeMessage.ElementType},
                };
                jAttributes.Add(jAttribute);
            }
            var elementTypeMessage = parameterMessageDto.ElementType;
            var parameterValueNode = parameterMessageDto.ParameterValueMessage.GetValueJsonNode(elementTypeMessage, parameterValueResolvers);
            // ElementType is written as its numeric value.
            var jParameter = new JsonObject()
            {
                { "Name", parameterMessageDto.Name },
                { "ElementType", (int)parameterMessageDto.ElementType },
                { "Id", parameterMessageDto.Id },
                { "ParameterValueMessage", parameterValueNode},
                { "Uid", parameterMessageDto.Uid},
                { "FullName", parameterMessageDto.FullName},
                {"Attributes",jAttributes }
            };
            return jParameter;
        }

        /// <summary>
        /// When no resolver claims the element type, StringValueMessageResolver renders the value.
        /// The rendered text must be valid JSON because it is parsed again into a node, and a
        /// result of the literal null becomes an empty object.
        /// </summary>
        private static JsonNode GetValueJsonNode(
            this ValueMessageBaseDto valueMessageBaseDto,
            ElementType elementType,
            IEnumerable<IValueMessageResolver> parameterValueResolvers)
        {
            var valueResolver = parameterValueResolvers.FirstOrDefault(x => x.IsForElementType(elementType));
            valueResolver ??= new StringValueMessageResolver();
            var valueMessageContent = valueResolver.GetMessageContent(valueMessageBaseDto);
            var result = JsonNode.Parse(valueMessageContent) ?? new JsonObject();
            return result;
        }

        /// <summary>
        /// Missing fields fall back to Guid.Empty, an empty name and (ElementType)8. A missing
        /// ParameterValueMessage becomes an empty object before it is resolved. GetValue throws if
        /// a field holds the wrong JSON kind.
        /// </summary>
        public static WriteParameterMessageDto DeserializeParameterMessage(this JsonNode? parameterJsNode,
            IEnumerable<IValueMessageResolver> valueResolvers)
        {
            var id = parameterJsNode["Id"]?.GetValue<Guid>() ?? Guid.Empty;
            var name = parameterJsNode["Name"]?.GetValue<string>() ?? string.Empty;
            var elementType = (ElementType)(parameterJsNode["ElementType"]?.GetValue<int>() ?? 8);
            var pvmJsonString = parameterJsNode["ParameterValueMessage"]
                ?? new JsonObject();
            var valueMessage = pvmJsonString.DeserializeValueMessage(elementType, valueResolvers);
            var writeParamMessageDto = new WriteParameterMessageDto()
            {
                Id = id,
                ElementType = elementType,
                Name = name,
                ParameterValueMessage = valueMessage
            };
            return writeParamMessageDto;
        }
        /// <summary>
        /// There is no string-resolver fallback here, unlike in serialization: an unmatched element
        /// type yields an empty StringValueMessageDto and the sent value is not carried over. A
        /// matched resolver receives the node written back to text.
        /// </summary>
        private static ValueMessageBaseDto DeserializeValueMessage(this JsonNode paramterValueJsNode,
            ElementType elementType,
            IEnumerable<IValueMessageResolver> valueResolvers)
        {
            var valueResolver = valueResolvers.FirstOrDefault(r => r.IsForElementType(elementType));
            if (valueResolver is null)
            {
                return new StringValueMessageDto(string.Empty);
            }
            return valueResolver.GetMessage(paramterValueJsNode.ToString());
        }
    }
}
