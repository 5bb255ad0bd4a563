/*
 * Wraps parameter values as text in string value DTOs, using ToString on whatever object is
 * passed, and serializes them, with an empty string as the fallback.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values
{
    internal class StringValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
    {
        public StringValueMessageResolver() : base(ElementType.String)
        {
        }

        public ValueMessageBaseDto GetMessage(string valueJsonString)
        {
            return valueJsonString.DeserializeValueMessage<StringValueMessageDto>() ?? new StringValueMessageDto(string.Empty);
        }

        public ValueMessageBaseDto GetMessage(object value)
        {
            // A null value throws here, since ToString is called on it.
            return new StringValueMessageDto(value.ToString());
        }

        public string GetMessageContent(object value)
        {
            string stringValue = value.ToString();
            // The cast to object is needed: without it the string overload would be chosen, and
            // the text would be parsed as JSON rather than wrapped.
            return (GetMessage((object)stringValue) as StringValueMessageDto ?? new StringValueMessageDto(string.Empty)).SerializeValueMessage();
        }

        public string GetMessageContent(ValueMessageBaseDto valueMessageBaseDto)
        {
            return (valueMessageBaseDto as StringValueMessageDto ?? new StringValueMessageDto(string.Empty)).SerializeValueMessage();
        }
    }
}
