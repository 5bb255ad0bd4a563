/*
 * Wraps long parameter values in long value DTOs and serializes them. JSON that deserializes to
 * null, and DTOs of another kind, both become 0.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values
{
    internal class LongValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
    {
        public LongValueMessageResolver() : base(ElementType.Long)
        {
        }

        public ValueMessageBaseDto GetMessage(string valueJsonString)
        {
            return valueJsonString.DeserializeValueMessage<LongValueMessageDto>() ?? new LongValueMessageDto(0L);
        }

        public ValueMessageBaseDto GetMessage(object value)
        {
            // The unboxing cast needs exactly a boxed long: a boxed int 5 throws
            // InvalidCastException and null throws NullReferenceException, instead of being
            // converted.
            return new LongValueMessageDto((long)value);
        }

        public string GetMessageContent(object value)
        {
            return (GetMessage(value) as LongValueMessageDto ?? new LongValueMessageDto(0L)).SerializeValueMessage();
        }

        public string GetMessageContent(ValueMessageBaseDto valueMessageBaseDto)
        {
            // Any DTO that is not a long one, or null, is sent as 0.
            return (valueMessageBaseDto as LongValueMessageDto ?? new LongValueMessageDto(0L)).SerializeValueMessage();
        }
    }
}
