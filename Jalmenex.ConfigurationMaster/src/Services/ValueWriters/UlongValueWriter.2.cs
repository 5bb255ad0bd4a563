/*
 * Applies a ulong value message to a parameter through the base writer. The current value is
 * unboxed as ulong, which throws for any other type, and is used instead when the message is not a
 * ulong DTO.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Models;


namespace Jalmenex.ConfigurationMaster.Services.ValueWriters
{
    internal class UlongValueWriter : ValueWriterBase, IValueWriter
    {
        public UlongValueWriter() : base(ElementType.Ulong) { }

        public WriteParameterValueResult WriteValue(ValueMessageBaseDto valueMessageBase, Parameter parameter)
        {
            var oldValue = GetOldParameterValue<ulong>(parameter);
            var typedMessage = GetTypedValueMessage(valueMessageBase, new UlongValueMessageDto(oldValue));
            return WriteValue(typedMessage.TypedValue, parameter);
        }
    }
}
