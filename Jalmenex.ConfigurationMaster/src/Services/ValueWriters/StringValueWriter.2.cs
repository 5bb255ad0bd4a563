/*
 * Applies a string value message to a parameter through the base writer. The current value's text
 * is used instead when the message is not a string DTO, so a mismatched message rewrites the same
 * text.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.ValueWriters
{
    internal class StringValueWriter : ValueWriterBase, IValueWriter
    {
        public StringValueWriter() : base(ElementType.String) { }

        public WriteParameterValueResult WriteValue(ValueMessageBaseDto valueMessageBase, Parameter parameter)
        {
            // Throws when the current value is null.
            var oldValue = parameter.Value.ToString();
            var typedMessage = GetTypedValueMessage(valueMessageBase, new StringValueMessageDto(oldValue));
            return WriteValue(typedMessage.TypedValue, parameter);
        }
    }
}
