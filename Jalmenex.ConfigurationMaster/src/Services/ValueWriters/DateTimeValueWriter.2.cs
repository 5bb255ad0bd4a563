/*
 * Applies a DateTime value message to a parameter. A message of another type is replaced by one
 * holding the current value, so the parameter keeps that value. Unboxing the current value throws
 * unless it is a DateTime.
 */
using System;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ValueTypes;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.ValueWriters
{
    internal class DateTimeValueWriter : ValueWriterBase, IValueWriter
    {
        public DateTimeValueWriter() : base(ElementType.DateTime) { }

        public WriteParameterValueResult WriteValue(ValueMessageBaseDto valueMessageBase, Parameter parameter)
        {
            var oldValue = GetOldParameterValue<DateTime>(parameter);
            var typedMessage = GetTypedValueMessage(valueMessageBase, new DateTimeValueMessageDto(oldValue));
            return WriteValue(typedMessage.TypedValue, parameter);
        }
    }
}
