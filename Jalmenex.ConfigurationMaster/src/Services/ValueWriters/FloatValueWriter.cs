/*
 * Applies a float value. A message that is not a FloatValueMessageDto falls back to the current
 * value, which leaves the parameter unchanged.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.ValueWriters
{
	internal class FloatValueWriter : ValueWriterBase, IValueWriter
	{
		public FloatValueWriter() : base(ElementType.Float)
		{
		}

		public WriteParameterValueResult WriteValue(
			ValueMessageBaseDto valueMessageBase, Parameter parameter)
		{
			// Throws InvalidCastException if Value is not exactly a boxed float, for example a
			// boxed double.
			var oldParameterValue = GetOldParameterValue<float>(parameter);
			var valueMessage = GetTypedValueMessage(valueMessageBase, new FloatValueMessageDto(oldParameterValue));
			return WriteValue(valueMessage.TypedValue, parameter);
		}
	}
}
