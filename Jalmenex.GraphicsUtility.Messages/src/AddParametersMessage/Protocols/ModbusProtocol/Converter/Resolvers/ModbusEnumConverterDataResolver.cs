/*
 * Converter-data resolver for Enum parameters. It pairs the EnumConverter's value type and data
 * length with a dictionary of the enum's possible values. A missing or non-enum converter gives an
 * empty value type and length 0, and a value that is not an EnumValue gives an empty dictionary.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ValueTypes;
using Jalmenex.Common.ModbusConfigurations.Converters;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Models;
using System.Collections.Generic;
using System.Linq;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Resolvers
{
    public class ModbusEnumConverterDataResolver : IModbusConverterDataResolver
    {
        private HashSet<ElementType> types = new HashSet<ElementType>
        {
            ElementType.Enum,
        };

        public ModbusConverterDataBase GetConverterData(Parameter parameter)
        {
            var converter = GetTypedConverter(parameter);
            var valType = converter?.ValueType ?? string.Empty;
            var dataLen = converter?.GetDataLength() ?? 0;
            var valuesTable = GetPossibleValues(parameter);

            return new ModbusEnumConverterData(valType, dataLen, valuesTable);
        }

        public bool IsForParameter(Parameter parameter)
        {
            return types.Contains(parameter.ParameterType);
        }

        /// <summary>
        /// Keys are the possible values' numbers and entries are their titles. ToDictionary throws
        /// ArgumentException if two possible values share a number.
        /// </summary>
        private Dictionary<long, string> GetPossibleValues(Parameter parameter)
        {
            var enumValue = parameter.Value as EnumValue;

            return enumValue?.ElementPossibleValues
                       .ToDictionary(x => (long)x.Value, x => x.Title)
                   ?? new Dictionary<long, string>();
        }

        /// <summary>
        /// Null when the parameter has no Modbus converter or its converter is not an
        /// EnumConverter.
        /// </summary>
        private static EnumConverter? GetTypedConverter(Parameter parameter)
        {
            return parameter.GetTypedModbusConverter() as EnumConverter;
        }
    }
}
