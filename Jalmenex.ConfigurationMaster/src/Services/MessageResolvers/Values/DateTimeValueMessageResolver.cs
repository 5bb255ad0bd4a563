/*
 * Converts parameter date-time values between JSON, the DateTime value DTO and raw boxed DateTime
 * values. Whenever deserialization yields null or a DTO of another kind arrives, it falls back to
 * a DTO holding the current local time.
 */
using System;
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values
{
    internal class DateTimeValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
    {
        public DateTimeValueMessageResolver() : base(ElementType.DateTime)
        {
        }

        public ValueMessageBaseDto GetMessage(string valueJsonString)
        {
            // When deserialization yields null, the result carries DateTime.Now rather than a
            // fixed default value.
            return valueJsonString.DeserializeValueMessage<DateTimeValueMessageDto>() ?? new DateTimeValueMessageDto(DateTime.Now);
        }

        public ValueMessageBaseDto GetMessage(object value)
        {
            // This is an unboxing cast, so a null or non-DateTime value throws instead of falling
            // back.
            return new DateTimeValueMessageDto((DateTime)value);
        }

        public string GetMessageContent(object value)
        {
            var specificValue = (DateTime)value;
            return (GetMessage(specificValue) as DateTimeValueMessageDto ?? new DateTimeValueMessageDto(DateTime.Now)).SerializeValueMessage();
        }

        public string GetMessageContent(ValueMessageBaseDto valueMessageBaseDto)
        {
            return (valueMessageBaseDto as DateTimeValueMessageDto ?? new DateTimeValueMessageDto(DateTime.Now)).SerializeValueMessage();
        }
    }
}
