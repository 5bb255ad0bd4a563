/*
 * Applies a text value. The fallback for a message of another type is the current value's string
 * form, so nothing changes.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.ValueWriters
{
	internal class StringValueWriter : ValueWriterBase, IValueWriter
	{
		public StringValueWriter() : base(ElementType.String)
		{
		}

		public WriteParameterValueResult WriteValue(
			ValueMessageBaseDto valueMessageBase, Parameter parameter)
		{
			// ToString is called on Value directly, so a null Value throws NullReferenceException
			// before any result is built.
			var oldParameterValue = parameter.Value.ToString()!;
			var valueMessage = GetTypedValueMessage(valueMessageBase, new StringValueMessageDto(oldParameterValue));
			return WriteValue(valueMessage.TypedValue, parameter);
		}
	}
}
