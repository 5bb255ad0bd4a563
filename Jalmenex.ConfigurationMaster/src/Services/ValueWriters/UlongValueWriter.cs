/*
 * Applies a ulong value. A message that is not a UlongValueMessageDto falls back to the current
 * value, so the parameter is left unchanged.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.ValueWriters
{
	internal class UlongValueWriter : ValueWriterBase, IValueWriter
	{
		public UlongValueWriter() : base(ElementType.Ulong)
		{
		}

		public WriteParameterValueResult WriteValue(
			ValueMessageBaseDto valueMessageBase, Parameter parameter)
		{
			// Throws InvalidCastException unless Value is exactly a boxed ulong. A boxed long does
			// not qualify.
			var oldParameterValue = GetOldParameterValue<ulong>(parameter);
			var valueMessage = GetTypedValueMessage(valueMessageBase, new UlongValueMessageDto(oldParameterValue));
			return WriteValue(valueMessage.TypedValue, parameter);
		}
	}
}
