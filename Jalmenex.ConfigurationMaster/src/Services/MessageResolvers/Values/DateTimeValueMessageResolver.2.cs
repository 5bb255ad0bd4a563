/*
 * Converts DateTime parameter values to and from value message DTOs and their serialized text.
 * Whenever deserialization yields null or the supplied DTO is not a DateTime one, a DTO holding
 * the current local time is used instead.
 */
using System;
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values
{
    internal class DateTimeValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
    {
        public DateTimeValueMessageResolver() : base(ElementType.DateTime) { }

        public ValueMessageBaseDto GetMessage(string valueJsonString)
        {
            var valueMessage = valueJsonString.DeserializeValueMessage<DateTimeValueMessageDto>();
            // Callers therefore always receive a DTO, never null, even for unreadable JSON.
            return valueMessage ?? new DateTimeValueMessageDto(DateTime.Now);
        }

        public ValueMessageBaseDto GetMessage(object value)
        {
            // The unboxing cast throws when value is null or is not a boxed DateTime.
            return new DateTimeValueMessageDto((DateTime)value);
        }

        public string GetMessageContent(object value)
        {
            DateTime realValue = (DateTime)value;
            return (GetMessage(realValue) as DateTimeValueMessageDto ?? new DateTimeValueMessageDto(DateTime.Now))
                .SerializeValueMessage();
        }

        public string GetMessageContent(ValueMessageBaseDto valueMessageBaseDto)
        {
            return (valueMessageBaseDto as DateTimeValueMessageDto ?? new DateTimeValueMessageDto(DateTime.Now))
                .SerializeValueMessage();
        }
    }
}
