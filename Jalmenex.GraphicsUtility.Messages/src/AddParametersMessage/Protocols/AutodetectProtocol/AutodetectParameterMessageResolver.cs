/*
 * Turns a parameter whose communication is a ParameterCommunication into an
 * AutodetectParameterMessage. The message carries the parameter's Modbus register, its word
 * length, its default value as text and its converter data. The converter data comes from the
 * first resolver in a fixed list that claims the parameter; if none does, an empty base record is
 * used. Callers should check IsParameterSatisfied before calling GetParameterMessage, because
 * GetParameterMessage throws for any other kind of communication.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using Configurer.CommonObjects.ValueTypes;
using CommonMxCommunication.Communications;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Models;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Resolvers;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Services;
using Jalmenex.GraphicsUtility.Messages.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol
{
    /// <summary>
    /// Parameter message resolver for Autodetect protocol.
    /// </summary>
    public class AutodetectParameterMessageResolver : IParameterMessageResolver
    {
        /// <summary>
        /// Determines if parameter communication is CommonMxCommunication.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public bool IsParameterSatisfied(Parameter parameter)
        {
            return parameter.CommunicationParameters is ParameterCommunication;
        }

        /// <summary>
        /// Gets the parameter message.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <exception cref="ParameterCommunicationNotFoundException"></exception>
        public ParameterMessage GetParameterMessage(Parameter parameter)
        {
            // Applies the same type test as IsParameterSatisfied; when the test fails, it throws
            // with the parameter's name instead of building a message with no register.
            if (parameter.CommunicationParameters is not ParameterCommunication communication)
            {
                throw new ParameterCommunicationNotFoundException("Communication not defined for " + parameter.Name);
            }

            var defaultValue = GetParameterDefaultValue(parameter);

            return new AutodetectParameterMessage(
                parameter.Id, parameter.Name, parameter.FullName, parameter.ParameterType, defaultValue)
            {
                ModbusRegistry = communication.ModbusRegistry,
                WordsLength = communication.WordsLength,
                AutodetectConverterData = GetConverterData(parameter)
            };
        }

        private string GetParameterDefaultValue(Parameter parameter)
        {
            object value = parameter.Value;

            // Only enum parameters swap their raw value for one of the possible values.
            if (parameter.ParameterType == ElementType.S_Enum)
            {
                var enumValue = parameter.Value as EnumValue;

                // The selected index picks the possible value to send. For example, with three
                // possible values and index 1, the element at index 1 is used; an index of 3 or
                // more leaves the EnumValue itself as the value.
                if (enumValue.SelectedValue.Value < enumValue.ElementPossibleValues.Count)
                {
                    value = enumValue.ElementPossibleValues[enumValue.SelectedValue.Value];
                }
            }

            // Every value type ends up as its ToString text.
            return value.ToString();
        }

        private AutodetectConverterDataBase GetConverterData(Parameter parameter)
        {
            // Order matters here: the first resolver that claims the parameter supplies the data.
            var resolver = _converterDataResolvers.FirstOrDefault(conv => conv.IsForParameter(parameter));

            // When no resolver matches, the data has an empty value type and a zero length.
            return resolver is not null
                ? resolver.GetConverterData(parameter)
                : new AutodetectConverterDataBase(string.Empty, 0);
        }

        /// <summary>
        /// The default resolver is last, so the specific converters take priority. The
        /// decimal-with-error-code resolver is first and does not check the element type, so it
        /// wins for any parameter that uses that converter.
        /// </summary>
        private readonly IEnumerable<IAutodetectConverterDataResolver> _converterDataResolvers
            = new List<IAutodetectConverterDataResolver>
        {
            new AutodetectDecimalWithErrorCodeConverterDataResolver(),
            new AutodetectFixPointConverterDataResolver(),
            new AutodetectStringsConverterDataResolver(),
            new AutodetectEnumConverterDataResolver(),
            new AutodetectDefaultConverterDataResolver()
        };
    }
}
