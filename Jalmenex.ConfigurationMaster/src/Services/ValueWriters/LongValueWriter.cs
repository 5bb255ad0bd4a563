/*
 * Applies a long value. A message of any other type falls back to one holding the current value,
 * so the write keeps what is there.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.ValueWriters
{
	internal class LongValueWriter : ValueWriterBase, IValueWriter
	{
		public LongValueWriter() : base(ElementType.Long)
		{
		}

		public WriteParameterValueResult WriteValue(
			ValueMessageBaseDto valueMessageBase, Parameter parameter)
		{
			// The unboxing needs an exact boxed long. A boxed int, for example, throws
			// InvalidCastException.
			var oldParameterValue = GetOldParameterValue<long>(parameter);
			var valueMessage = GetTypedValueMessage(valueMessageBase, new LongValueMessageDto(oldParameterValue));
			return WriteValue(valueMessage.TypedValue, parameter);
		}
	}
}
