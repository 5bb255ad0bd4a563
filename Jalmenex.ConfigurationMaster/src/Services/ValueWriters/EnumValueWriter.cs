/*
 * Applies an enumeration choice. The message's TypedValue is matched against the possible values
 * of the current EnumValue, and a new EnumValue is built from the same list of possible values
 * with the matched entry selected.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ValueTypes;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.ValueWriters
{
	internal class EnumValueWriter : ValueWriterBase, IValueWriter
	{
		public EnumValueWriter() : base(ElementType.EnumValue)
		{
		}

		public WriteParameterValueResult WriteValue(
			ValueMessageBaseDto valueMessageBase, Parameter parameter)
		{
			var typedMessage = GetTypedValueMessage(valueMessageBase, new EnumValueMessageDto(new Dictionary<int, string>()));
			var oldParameterValue = GetOldParameterValue(parameter);
			// When no possible value matches, enumValue is null and is passed on as the selected
			// entry. Whether that fails is up to the EnumValue constructor or the Value setter.
			var enumValue = oldParameterValue.ElementPossibleValues.FirstOrDefault(x => x.Value == typedMessage.TypedValue)!;
			var parameterValue = new EnumValue(oldParameterValue.ElementPossibleValues, enumValue);

			return WriteValue(parameterValue, parameter);
		}

		private EnumValue GetOldParameterValue(Parameter parameter)
		{
			// A parameter whose Value is not an EnumValue gets an empty list, so no incoming value
			// can match it.
			return parameter.Value as EnumValue
				?? new EnumValue(new List<Configurer.CommonObjects.ValueTypes.Enum>(), default!);
		}
	}
}
