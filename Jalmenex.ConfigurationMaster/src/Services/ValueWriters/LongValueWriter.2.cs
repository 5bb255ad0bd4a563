/*
 * Applies a long value message to a parameter through the base writer. The current value is
 * unboxed as long, which throws even for a boxed int, and is used instead when the message is not
 * a long DTO.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.ValueWriters
{
    internal class LongValueWriter : ValueWriterBase, IValueWriter
    {
        public LongValueWriter() : base(ElementType.Long) { }

        public WriteParameterValueResult WriteValue(ValueMessageBaseDto valueMessageBase, Parameter parameter)
        {
            var oldValue = GetOldParameterValue<long>(parameter);
            var typedMessage = GetTypedValueMessage(valueMessageBase, new LongValueMessageDto(oldValue));
            return WriteValue(typedMessage.TypedValue, parameter);
        }
    }
}
