/*
 * Applies a float value message to a parameter through the base writer. The current value is
 * unboxed as float, which throws for any other type, and is used instead when the message is not a
 * float DTO.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.ValueWriters
{
    internal class FloatValueWriter : ValueWriterBase, IValueWriter
    {
        public FloatValueWriter() : base(ElementType.Float) { }

        public WriteParameterValueResult WriteValue(ValueMessageBaseDto valueMessageBase, Parameter parameter)
        {
            var oldValue = GetOldParameterValue<float>(parameter);
            var typedMessage = GetTypedValueMessage(valueMessageBase, new FloatValueMessageDto(oldValue));
            return WriteValue(typedMessage.TypedValue, parameter);
        }
    }
}
