/*
 * Recognises S_Strings parameters whose converter is a StringConverter. It carries the converter's
 * value type, data length and locale set into AutodetectStringConverterData. It uses the same
 * two-part test as the enum and fixed-point resolvers.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Converters;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Models;
using System.Collections.Generic;
using System.Linq;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Resolvers
{
    /// <summary>
    /// Resolver of converter data for Strings converter.
    /// </summary>
    public class AutodetectStringsConverterDataResolver : IAutodetectConverterDataResolver
    {
        private const ElementType _elementType = ElementType.S_Strings;

        /// <inheritdoc/>
        public bool IsForParameter(Parameter parameter)
        {
            // The converter type and the element type must both match.
            return GetAutodetectConverterData(parameter) != null && parameter.ParameterType == ElementType.S_Strings;
        }

        /// <inheritdoc/>
        public AutodetectConverterDataBase GetConverterData(Parameter parameter)
        {
            var converter = GetAutodetectConverterData(parameter);
            var valueType = converter?.ValueType ?? string.Empty;
            var dataLength = converter?.DataLength ?? 0;
            // ToHashSet builds a separate set and drops repeated locales, so locales 1, 2, 2
            // become {1, 2}; a converter without locales gives an empty set.
            var locales = converter?.Locales?.ToHashSet() ?? new HashSet<int>();

            return new AutodetectStringConverterData(valueType, dataLength, locales);
        }

        /// <summary>
        /// Returns null when the communication is not a ParameterCommunication or when its
        /// converter is not a StringConverter.
        /// </summary>
        private static StringConverter GetAutodetectConverterData(Parameter parameter)
        {
            if (parameter.CommunicationParameters is not ParameterCommunication communication)
            {
                return null;
            }

            return communication.Converter as StringConverter;
        }
    }
}
