/*
 * Applies an enum value message by looking up the requested number among the parameter's current
 * possible values. A new EnumValue holding that selection is then assigned, so the list of
 * possible values never changes. A message of another type requests 0.
 */
using System.Collections.Generic;
using System.Linq;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ValueTypes;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.ValueWriters
{
    internal class EnumValueWriter : ValueWriterBase, IValueWriter
    {
        public EnumValueWriter() : base(ElementType.Enum) { }

        public WriteParameterValueResult WriteValue(ValueMessageBaseDto valueMessageBase, Parameter parameter)
        {
            var enumMessage = GetTypedValueMessage(valueMessageBase,
                                                   new EnumValueMessageDto(new(), 0));
            var oldEnum = GetOldParameterValue(parameter);
            // Example: possible values 1 and 2 with a request of 5 find no match, so the selection
            // is null.
            var selectedValue =
                oldEnum.ElementPossibleValues.FirstOrDefault(x => x.Value == enumMessage.TypedValue);
            EnumValue enumValue = new(oldEnum.ElementPossibleValues, selectedValue, 0);
            return WriteValue(enumValue, parameter);
        }

        private EnumValue GetOldParameterValue(Parameter parameter)
        {
            // A current value that is not an EnumValue becomes an empty list with a default
            // selection, so every request then finds no match.
            var oldValue = parameter.Value as EnumValue;
            if (oldValue == null)
            {
                oldValue = new EnumValue(new List<Configurer.CommonObjects.ValueTypes.Enum>(), default, 0);

            }
            return oldValue;
        }
    }
}
