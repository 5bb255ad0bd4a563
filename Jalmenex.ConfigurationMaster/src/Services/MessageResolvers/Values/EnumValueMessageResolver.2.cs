/*
 * Converts enum parameter values into message DTOs that carry a map from each possible numeric
 * value to its title, plus the selected number, and serializes or deserializes those DTOs. Null
 * input, an unreadable string or a DTO of another type falls back to an empty map with selection
 * 0.
 */
using System.Linq;
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Services.ValueWriters;
using EnumInternal = Configurer.CommonObjects.ValueTypes.Enum;
using EnumValueInternal = Configurer.CommonObjects.ValueTypes.EnumValue;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values
{
    internal class EnumValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
    {
        public EnumValueMessageResolver() : base(ElementType.Enum) { }

        public ValueMessageBaseDto GetMessage(string valueJsonString)
        {
            var valueMessage = valueJsonString.DeserializeValueMessage<EnumValueMessageDto>();
            return valueMessage ?? new EnumValueMessageDto(new(), 0);
        }

        public ValueMessageBaseDto GetMessage(object value)
        {
            var typedValue = value as EnumValueInternal;
            // Example: possible values 1 "Off" and 2 "On" give the map {1: Off, 2: On}.
            // ToDictionary throws if two possible values share a number.
            var possibleValues = typedValue?.ElementPossibleValues.ToDictionary(x => x.Value, x => x.Title) ?? new();
            // A null or non-enum value yields 0.
            var selectedValue = typedValue?.SelectedValue.Value ?? 0;
            return new EnumValueMessageDto(possibleValues, selectedValue);
        }

        public string GetMessageContent(object value)
        {
            return (GetMessage(value) as EnumValueMessageDto ?? new EnumValueMessageDto(new(), 0))
                .SerializeValueMessage();
        }

        public string GetMessageContent(ValueMessageBaseDto valueMessageBaseDto)
        {
            return (valueMessageBaseDto as EnumValueMessageDto ?? new EnumValueMessageDto(new(), 0))
                .SerializeValueMessage();
        }
    }
}
