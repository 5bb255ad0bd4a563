/*
 * Wraps ulong parameter values in ulong value DTOs and serializes them. Null deserialization
 * results and DTOs of another kind become 0.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values
{
    internal class UlongValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
    {
        public UlongValueMessageResolver() : base(ElementType.Ulong)
        {
        }

        public ValueMessageBaseDto GetMessage(string valueJsonString)
        {
            return valueJsonString.DeserializeValueMessage<UlongValueMessageDto>() ?? new UlongValueMessageDto(0UL);
        }

        public ValueMessageBaseDto GetMessage(object value)
        {
            // This unboxing cast works only on a boxed ulong, so a boxed long or uint throws
            // InvalidCastException.
            return new UlongValueMessageDto((ulong)value);
        }

        public string GetMessageContent(object value)
        {
            var ulongValue = (ulong)value;
            // The unboxed value is boxed again when passed, which selects the object overload
            // rather than the JSON string one.
            return (GetMessage(ulongValue) as UlongValueMessageDto ?? new UlongValueMessageDto(0UL)).SerializeValueMessage();
        }

        public string GetMessageContent(ValueMessageBaseDto valueMessageBaseDto)
        {
            return (valueMessageBaseDto as UlongValueMessageDto ?? new UlongValueMessageDto(0UL)).SerializeValueMessage();
        }
    }
}
