/*
 * Shared logic for the typed writers. IsForParameter selects a writer by comparing element types,
 * and WriteValue assigns the value to Parameter.Value and turns the outcome into a
 * WriteParameterValueResult instead of letting errors escape.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.ValueWriters
{
	internal abstract class ValueWriterBase
	{
		private ElementType _type;

		internal protected ValueWriterBase(ElementType elementType)
		{
			_type = elementType;
		}

		public bool IsForParameter(Parameter parameter)
		{
			return parameter.ParameterType.Equals(_type);
		}

		protected WriteParameterValueResult WriteValue<T>(T value, Parameter parameter)
		{
			var parameterId = parameter.Id;
			var paramName = parameter.Name;
			// Built before the assignment so that the text still shows the old value, for example
			// "Old value is 5, new value is 7".
			var changesString = $"Old value is {parameter.Value}, new value is {value}";

			try
			{
				// The setter may throw or may flag IsValueError. Both end as error results
				// carrying a message, so callers detect failure through the result, not through an
				// exception.
				parameter.Value = value;

				if (parameter.IsValueError)
				{
					return new WriteParameterValueResult(parameterId, paramName, changesString, parameter.ErrorText);
				}

				return new WriteParameterValueResult(parameterId, paramName, changesString);
			}
			catch (Exception ex)
			{
				return new WriteParameterValueResult(parameterId, paramName, changesString, ex.Message);
			}
		}

		internal protected T GetTypedValueMessage<T>(ValueMessageBaseDto valueMessageBase, T defaultValue)
		where T : class
		{
			// Returns defaultValue whenever the message is of a different type, which is how each
			// writer falls back to the current value.
			return valueMessageBase as T ?? defaultValue;
		}

		internal protected virtual T GetOldParameterValue<T>(Parameter parameter)
		where T : struct
		{
			return (T)parameter.Value;
		}
	}
}
