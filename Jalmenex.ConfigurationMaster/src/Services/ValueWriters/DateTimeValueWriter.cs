/*
 * Applies a DateTime value. A message that is not a DateTimeValueMessageDto is swapped for one
 * holding the current value, so the value stays the same and a result is still reported.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ValueTypes;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.ValueWriters
{
	internal class DateTimeValueWriter : ValueWriterBase, IValueWriter
	{
		public DateTimeValueWriter() : base(ElementType.DateTimeValue)
		{
		}

		public WriteParameterValueResult WriteValue(
			ValueMessageBaseDto valueMessageBase, Parameter parameter)
		{
			// The unboxing cast throws InvalidCastException if Value is not a boxed DateTime. This
			// happens outside the base class's try block.
			var oldParameterValue = GetOldParameterValue<DateTime>(parameter);
			var valueMessage = GetTypedValueMessage(valueMessageBase, new DateTimeValueMessageDto(oldParameterValue));
			return WriteValue(valueMessage.TypedValue, parameter);
		}
	}
}
