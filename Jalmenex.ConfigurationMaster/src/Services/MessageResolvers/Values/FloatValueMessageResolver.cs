/*
 * Turns float parameter values into float value DTOs and their JSON, taking anything that is not
 * exactly a boxed float as 0.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values
{
    internal class FloatValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
    {
        public FloatValueMessageResolver() : base(ElementType.Float)
        {
        }

        public ValueMessageBaseDto GetMessage(string valueJsonString)
        {
            return valueJsonString.DeserializeValueMessage<FloatValueMessageDto>() ?? new FloatValueMessageDto(0f);
        }

        public ValueMessageBaseDto GetMessage(object value)
        {
            float floatValue = 0f;

            // The is test matches only a boxed float, so a boxed double 1.5 or a boxed int 3
            // becomes 0 rather than being converted or throwing.
            if (value is float)
            {
                floatValue = (float) value;
            }

            return new FloatValueMessageDto(floatValue);
        }

        public string GetMessageContent(object value)
        {
            float floatValue = 0f;

            if (value is float)
            {
                floatValue = (float) value;
            }

            // Passing the float selects the object overload, not the JSON string overload, so no
            // deserialization happens here.
            return (GetMessage(floatValue) as FloatValueMessageDto ?? new FloatValueMessageDto(0f)).SerializeValueMessage();
        }

        public string GetMessageContent(ValueMessageBaseDto valueMessageBaseDto)
        {
            // A null or non-float DTO is serialized as 0.
            return (valueMessageBaseDto as FloatValueMessageDto ?? new FloatValueMessageDto(0f)).SerializeValueMessage();
        }
    }
}
