/*
 * Builds enum value DTOs that hold every allowed value with its title plus the selected value,
 * from JSON, from an EnumValue object or from an existing DTO, and serializes them. Any missing
 * input becomes an empty option set with selection 0.
 */
using System.Collections.Generic;
using System.Linq;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ValueTypes;
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Enum = Configurer.CommonObjects.ValueTypes.Enum;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values
{
    internal class EnumValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
    {
        public EnumValueMessageResolver() : base(ElementType.Enum)
        {
        }

        public ValueMessageBaseDto GetMessage(string valueJsonString)
        {
            return valueJsonString.DeserializeValueMessage<EnumValueMessageDto>() ?? new EnumValueMessageDto(new Dictionary<int, string>(), 0);
        }

        public ValueMessageBaseDto GetMessage(object value)
        {
            // A value that is not an EnumValue, including null, yields an empty dictionary and
            // selection 0 rather than an exception.
            var enumValue = value as EnumValue;
            // Keys are the numeric values and entries are the titles: options 1 Off and 2 On give
            // {1: Off, 2: On}. ToDictionary throws if two options share a value.
            var enumValues = enumValue?.ElementPossibleValues.ToDictionary(x => x.Value, x => x.Title);
            enumValues ??= new Dictionary<int, string>();
            var selectedValue = enumValue?.SelectedValue.Value ?? 0;

            return new EnumValueMessageDto(enumValues, selectedValue);
        }

        public string GetMessageContent(object value)
        {
            return (GetMessage(value) as EnumValueMessageDto ?? new EnumValueMessageDto(new Dictionary<int, string>(), 0)).SerializeValueMessage();
        }

        public string GetMessageContent(ValueMessageBaseDto valueMessageBaseDto)
        {
            return (valueMessageBaseDto as EnumValueMessageDto ?? new EnumValueMessageDto(new Dictionary<int, string>(), 0)).SerializeValueMessage();
        }
    }
}
