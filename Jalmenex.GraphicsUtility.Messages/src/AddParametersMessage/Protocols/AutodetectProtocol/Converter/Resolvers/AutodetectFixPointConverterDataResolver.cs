/*
 * Recognises Fixed parameters whose converter is a FixPointConverter. It carries the converter's
 * value type, data length and point position into AutodetectFixPointConverterData. A
 * FixPointConverter on a parameter of another element type is left to the resolvers that follow in
 * the list.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Converters;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Models;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Resolvers
{
    /// <summary>
    /// Resolver of converter data for Fixpoint converter.
    /// </summary>
    public class AutodetectFixPointConverterDataResolver : IAutodetectConverterDataResolver
    {
        private const ElementType _elementType = ElementType.Fixed;

        /// <inheritdoc/>
        public bool IsForParameter(Parameter parameter)
        {
            // The converter type and the element type must both match.
            return GetAutodetectConverterData(parameter) != null && parameter.ParameterType == ElementType.Fixed;
        }

        /// <inheritdoc/>
        public AutodetectConverterDataBase GetConverterData(Parameter parameter)
        {
            var converter = GetAutodetectConverterData(parameter);
            var valueType = converter?.ValueType ?? string.Empty;
            var dataLength = converter?.DataLength ?? 0;
            // The zeros and the empty type only appear for a parameter that IsForParameter
            // rejects.
            var pointPos = converter?.PointPosition ?? 0;

            return new AutodetectFixPointConverterData(valueType, dataLength, pointPos);
        }

        /// <summary>
        /// Returns null when the communication is not a ParameterCommunication or when its
        /// converter is any other type.
        /// </summary>
        private static FixPointConverter GetAutodetectConverterData(Parameter parameter)
        {
            if (parameter.CommunicationParameters is not ParameterCommunication communication)
            {
                return null;
            }

            return communication.Converter as FixPointConverter;
        }
    }
}
