/*
 * Holds the shared steps of the typed value writers: it remembers the element type a writer
 * handles and matches parameters against it. It also casts a message to the expected DTO with a
 * fallback, and assigns the value while turning validation errors or exceptions into a result.
 * Each subclass reads the old value, picks its typed DTO and passes that DTO's TypedValue to
 * WriteValue.
 */
using System;
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.ValueWriters
{
    internal abstract class ValueWriterBase
    {
        private ElementType _type;

        protected internal ValueWriterBase(ElementType elementType)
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
            var parameterName = parameter.Name;
            // Built before the assignment so that it still reports the value from before the
            // change.
            var additionalInfo = $"Old value is {parameter.Value}, new value is {value}";
            try
            {
                // A throwing setter and a value the parameter flags through IsValueError both
                // become error results; no exception leaves this method.
                parameter.Value = value;
                if (parameter.IsValueError)
                {
                    return new WriteParameterValueResult(parameterId, parameterName, additionalInfo, parameter.ErrorText);
                }
                else
                {
                    return new WriteParameterValueResult(parameterId, parameterName, additionalInfo);
                }
            }
            catch (Exception e)
            {
                return new WriteParameterValueResult(parameterId, parameterName, additionalInfo, e.Message);
            }
        }

        protected internal T GetTypedValueMessage<T>(ValueMessageBaseDto valueMessageBase, T defaultValue) where T :
            class
        {
            // The as-cast gives null for a null message or one of another DTO type, and either
            // case selects defaultValue.
            T typedMessage = valueMessageBase as T;
            if (typedMessage == null)
            {
                typedMessage = defaultValue;
            }
            return typedMessage;
        }

        protected internal virtual T GetOldParameterValue<T>(Parameter parameter) where T : struct
        {
            // The unbox does no conversion: a boxed int read as long throws InvalidCastException,
            // and a null value throws NullReferenceException.
            return (T)parameter.Value;
        }
    }
}
