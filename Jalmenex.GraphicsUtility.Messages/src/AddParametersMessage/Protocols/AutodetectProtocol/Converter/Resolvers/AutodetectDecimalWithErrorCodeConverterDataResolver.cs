/*
 * Recognises parameters whose converter is a DecimalWithErrorCodeConveter over
 * FloatModbusConveter. It copies the converter's value type, data length and error code strings
 * into an AutodetectDecimalWithErrorCodeConverterData. Only the converter type is tested, not the
 * parameter's element type.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Converters;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Models;
using System.Collections.Generic;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Resolvers
{
    /// <summary>
    /// Resolver of converter data for DecimalWithErrorCodeConveter.
    /// </summary>
    public class AutodetectDecimalWithErrorCodeConverterDataResolver : IAutodetectConverterDataResolver
    {
        /// <inheritdoc/>
        public bool IsForParameter(Parameter parameter)
        {
            return GetAutodetectConverterData(parameter) != null;
        }

        /// <inheritdoc/>
        public AutodetectConverterDataBase GetConverterData(Parameter parameter)
        {
            var data = GetAutodetectConverterData(parameter);
            // The null fallbacks only take effect for a parameter that IsForParameter rejects;
            // they give an empty type, a zero length and no error codes.
            var valueType = data?.ValueType ?? string.Empty;
            var dataLength = data?.DataLength ?? 0;
            // A new dictionary is built, so the message does not share the converter's own
            // collection.
            var strings = new Dictionary<int, string>(data?.Strings ?? new Dictionary<int, string>());

            return new AutodetectDecimalWithErrorCodeConverterData(valueType, dataLength, strings);
        }

        private static DecimalWithErrorCodeConveter<FloatModbusConveter> GetAutodetectConverterData(Parameter parameter)
        {
            if (parameter.CommunicationParameters is not ParameterCommunication communication)
            {
                return null;
            }

            // Returns null when the communication is not a ParameterCommunication or when its
            // converter is any other type.
            return communication.Converter as DecimalWithErrorCodeConveter<FloatModbusConveter>;
        }
    }
}
