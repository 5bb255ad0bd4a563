/*
 * Recognises S_Enum parameters whose converter is an EnumConverter. It gathers the converter's
 * value type, data length, minimum, maximum and option strings into AutodetectEnumConverterData.
 * Both the converter type and the element type must match.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ValueTypes;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Converters;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Models;
using System.Collections.Generic;
using System.Linq;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Resolvers
{
    /// <summary>
    /// Resolver of converter data for ENUM converter.
    /// </summary>
    public class AutodetectEnumConverterDataResolver : IAutodetectConverterDataResolver
    {
        /// <inheritdoc/>
        public bool IsForParameter(Parameter parameter)
        {
            return GetAutodetectConverterData(parameter) != null && parameter.ParameterType == ElementType.S_Enum;
        }

        /// <inheritdoc/>
        public AutodetectConverterDataBase GetConverterData(Parameter parameter)
        {
            var converter = GetAutodetectConverterData(parameter);
            // The titles of the parameter's possible values, kept in order, form a fallback list;
            // a value that is not an EnumValue, or has no possible values, gives an empty list.
            var strings = (parameter.Value as EnumValue)?.ElementPossibleValues?.Select(x => x.Title)?.ToList()
                ?? new List<string>();

            var valueType = converter?.ValueType ?? string.Empty;
            var dataLength = converter?.DataLength ?? 0;

            // The converter's own Strings win whenever they are set; the titles are used only when
            // the converter's Strings are null.
            var str = converter?.Strings ?? strings;

            // A missing converter gives bounds of 0 and 0.
            var max = converter?.MaximumValue ?? 0;
            var min = converter?.MinimumValue ?? 0;

            return new AutodetectEnumConverterData(valueType, dataLength, min, max, str);
        }

        private static EnumConverter GetAutodetectConverterData(Parameter parameter)
        {
            if (parameter.CommunicationParameters is not ParameterCommunication communication)
            {
                return null;
            }

            return communication.Converter as EnumConverter;
        }
    }
}
